/*
 * Buffers bytes from a serial data source in a ring buffer: a background thread fills it, and
 * callers drain it through Read, ReadLine and BytesToRead. Start launches the receiving thread.
 * That thread pulls up to one block per call from the ISerialDataTransfer, appends the bytes
 * behind the end index and, when handlers are attached, queues a thread-pool dispatch of
 * DataReceived. Readers take bytes from the start index, and both indices wrap around the array.
 * An AutoResetEvent that starts signaled acts as the lock around every index change: WaitOne takes
 * it and Set gives it back. Size can change only before Start or after Stop.
 */
namespace ALRINOR.Zeno.Utilities
{
    using System;
    using System.IO.Ports;
    using System.Text;
    using System.Threading;
    using log4net;
    using SystemUtilities;
    using System.Reflection;
    using ALRINOR.Zeno.Ports;

    internal class SerialDataBuffer
    {
        /// <summary>The size of a sector in Kb</summary>
        private const int c_nNumBlocks = 8;
        /// <summary>
        /// Bytes per block. It is also the most the receiving thread asks for in one read and the
        /// unit that Size counts in.
        /// </summary>
        private const int c_nBufferBlockSize = 1024;
        /// <summary>
        /// Position one past the last written byte. It may equal the array length after a write
        /// that ends exactly at the array end, and the next write then starts at 0.
        /// </summary>
        private int m_nEndDataIndex = 0;
        /// <summary>
        /// Position of the next unread byte. When it equals the end index, the buffer reads as
        /// empty.
        /// </summary>
        private int m_nStartDataIndex = 0;

        /// <summary>
        /// Milliseconds that Read and ReadLine wait in total, counting both the wait for the lock
        /// and the wait for data.
        /// </summary>
        private int m_nTimeOut = 1000;
        private int m_nNumKbBlocks = c_nNumBlocks;

        /// <summary>
        /// Cleared when a DataReceived dispatch is queued and set again when that dispatch
        /// finishes, so at most one dispatch runs at a time.
        /// </summary>
        private bool m_bDataReceivedHandlerIdle = true;

        private byte[] m_byBuffer = new byte[c_nNumBlocks * c_nBufferBlockSize];
        /// <summary>
        /// Scratch space for ReadLine, allocated with four blocks on first use and then reused. A
        /// line longer than this ends in an exception.
        /// </summary>
        private byte[] m_byTempBuffer = null;

        private System.Threading.Thread m_ReceiveDataThread = null;
        /// <summary>
        /// Starts signaled so the first WaitOne succeeds. Each waiter that gets through resets it,
        /// and the holder must call Set to let the next one in.
        /// </summary>
        private System.Threading.AutoResetEvent m_ThreadSyncEvent = new AutoResetEvent(true);
        /// <summary>
        /// Signaled by Stop; the receiving loop polls it without blocking.
        /// </summary>
        private System.Threading.AutoResetEvent m_evTerminateDataReceiveThread = new AutoResetEvent(false);

        private ALRINOR.Zeno.Ports.ISerialDataTransfer m_serialDataTransfer;
        /// <summary>
        /// Keeps the class from being created without a transfer source.
        /// </summary>
        private SerialDataBuffer()
        {
        } // private SerialDataBuffer()

        public SerialDataBuffer( ALRINOR.Zeno.Ports.ISerialDataTransfer SerialDataTransfer )
        {
            m_serialDataTransfer = SerialDataTransfer;
        } // SerialDataBuffer(ISerialDataTransfer SerialDataTransfer)

        /// <summary>
        /// Takes no lock itself, so callers must hold m_ThreadSyncEvent. Example: with 8192 bytes,
        /// start 8000 and end 100, the data wraps and the count is 192 + 100 = 292. Equal indices
        /// give 0.
        /// </summary>
        private int BytesInBuffer
        {
            /// <summary>Returns the number of bytes in the buffer</summary>
            get
            {
                int nResult = 0;
                try
                {
                    if ( m_nEndDataIndex > m_nStartDataIndex )
                    {
                        nResult = m_nEndDataIndex - m_nStartDataIndex;
                    }
                    else if ( m_nEndDataIndex < m_nStartDataIndex )
                    {
                        nResult = ( m_byBuffer.Length - m_nStartDataIndex ) + m_nEndDataIndex;
                    }
                }
                catch ( System.Exception ex )
                {
                    log.Error( "Exception: Message: " + ex.Message + " StackTrace: " + ex.StackTrace );
                }

                return nResult;
            } // BytesInBuffer
        } // BytesInBuffer

        /// <summary>
        /// Copies up to nCount bytes from the start index into byBuffer at nOffset and returns how
        /// many were copied: fewer if less is buffered, 0 if empty. With bRemove the start index
        /// advances; otherwise the data stays. Callers hold the lock.
        /// </summary>
        private int ReadData( byte[] byBuffer, int nOffset, int nCount, bool bRemove )
        {
            /// <summary>read a number of bytes from the buffer</summary>
            int nBufferSize = this.m_byBuffer.Length;

            // The whole target range must fit in byBuffer even when fewer bytes will be copied.
            // ReadLine gets an exception here once its scratch buffer is full.
            if ( byBuffer == null || nCount < 0 || nOffset + nCount > byBuffer.Length )
            {
                throw new System.ArgumentException();
            }

            if ( this.m_nStartDataIndex >= nBufferSize )
            {
                string strError = "Start index behind buffer size! (internal error))";
                log.Info( "ReadData: " + strError );
                throw new System.Exception( strError );
            }

            int nBytesInBuffer = this.BytesInBuffer;
            nBytesInBuffer = nCount > nBytesInBuffer ? nBytesInBuffer : nCount;
            if ( nBytesInBuffer <= 0 )
            {
                return 0;
            }

            // Bytes from the start index to the array end, the part readable without wrapping.
            int nPosBlock1 = this.m_nStartDataIndex >= nBufferSize ? 0 : nBufferSize - this.m_nStartDataIndex;

            if ( nBytesInBuffer <= nPosBlock1 )
            {
                Array.Copy( this.m_byBuffer, this.m_nStartDataIndex, byBuffer, nOffset, nBytesInBuffer );

                if ( bRemove == true )
                {
                    this.m_nStartDataIndex += nBytesInBuffer;
                    //clear indeces if they go beyond
                    if ( this.m_nStartDataIndex >= nBufferSize )
                    {
                        // Reaching the array end wraps the read position to 0. If the write
                        // position is also at the end, the buffer was emptied and both restart at
                        // 0.
                        this.m_nStartDataIndex = 0;
                        if ( this.m_nEndDataIndex >= nBufferSize )
                        {
                            this.m_nEndDataIndex = 0;
                        }
                    }
                }
            }
            else
            {
                // Wrapped case. Example: size 8192, start 8000, 250 requested of 292 buffered. 192
                // bytes come from 8000..8191 and the other 58 from 0..57, and the start index
                // becomes 58.
                int nPosBlock2 = nBytesInBuffer - nPosBlock1;
                if ( nPosBlock1 > 0 )
                {
                    Array.Copy( this.m_byBuffer, this.m_nStartDataIndex, byBuffer, nOffset, nPosBlock1 );
                }

                Array.Copy( this.m_byBuffer, 0, byBuffer, nOffset + nPosBlock1, nPosBlock2 );
                if ( bRemove == true )
                {
                    this.m_nStartDataIndex = nPosBlock2;
                }
            }

            return nBytesInBuffer;
        } // ReadData(byte[] byBuffer, int nOffset, int nCount, bool bRemove)

        /// <summary>
        /// Runs until Stop clears the thread reference or signals the terminate event. Comparing
        /// with CurrentThread also ends an older thread once a newer one has been registered.
        /// </summary>
        private void ReceiveDataThread()
        {
            // We will continue until the thread should be terminated
            try
            {
                int nBufferSize = this.m_byBuffer.Length;
                byte[] byTempBuffer = new byte[c_nBufferBlockSize];
                while ( ( this.m_ReceiveDataThread == System.Threading.Thread.CurrentThread ) && ( this.m_evTerminateDataReceiveThread.WaitOne( 0, false ) == false ) )
                {
                    int nBytesToRead = 0;
                    try
                    {
                        // Reads into a private block-sized array outside the lock, so the wait on
                        // the serial source never blocks readers.
                        nBytesToRead = m_serialDataTransfer.Read( byTempBuffer, 0, c_nBufferBlockSize );
                    }
                    catch ( System.Exception ex )
                    {
                        // Timeouts are expected when the line is quiet and are not logged. After
                        // any exception the count stays 0 and the loop sleeps.
                        if ( ( ex is TimeoutException ) == false )
                        {
                            log.Error( "Exception: Message: " + ex.Message + " StackTrace: " + ex.StackTrace );
                        }
                    }

                    if ( nBytesToRead == 0 )
                    {
                        // Nothing received; pause 250 ms before polling again.
                        System.Threading.Thread.Sleep( 250 );
                    }
                    else
                    {
                        // synchronize access to buffer
                        try
                        {
                            // Blocks with no time limit until readers release the lock.
                            this.m_ThreadSyncEvent.WaitOne();

                            bool bClear = false;
                            int nEndIndex = this.m_nEndDataIndex;
                            // Free room from the write position to the array end.
                            int nPosBlock1 = this.m_nEndDataIndex >= nBufferSize ? 0 : nBufferSize - this.m_nEndDataIndex;

                            // The last write ended exactly at the array end, so this one starts at
                            // 0. Data is dropped if that would run over the unread start.
                            if ( this.m_nEndDataIndex >= nBufferSize )
                            {
                                nEndIndex = nBytesToRead;
                                if ( this.m_nStartDataIndex < nEndIndex )
                                {
                                    bClear = true;
                                }
                            }
                            else if ( nBytesToRead <= nPosBlock1 )
                            {
                                nEndIndex += nBytesToRead;
                                // An overrun happens here only when the unread data lies ahead of
                                // the write position (start > old end) and the new end passes it.
                                if ( ( this.m_nStartDataIndex < nEndIndex ) && ( this.m_nStartDataIndex > this.m_nEndDataIndex ) )
                                {
                                    bClear = true;
                                }
                            }
                            else
                            {
                                // The write wraps: the first nPosBlock1 bytes fill the array end
                                // and the rest land at 0. Example: size 8192, end 8100, 200
                                // received. 92 bytes go to 8100..8191, 108 go to 0..107, and the
                                // new end is 108.
                                nEndIndex = nBytesToRead - nPosBlock1;
                                if ( this.m_nStartDataIndex < nEndIndex )
                                {
                                    bClear = true;
                                }
                            }
                            if ( bClear == true )
                            {
                                // On overrun all unread data is dropped and the new chunk is
                                // stored from 0. The chunk was read with a limit of one block, and
                                // the buffer holds at least one block.
                                this.m_nEndDataIndex = 0;
                                this.m_nStartDataIndex = 0;
                                nPosBlock1 = nBufferSize;
                                nEndIndex = nBytesToRead;
                            }

                            if ( nBytesToRead > nPosBlock1 )
                            {
                                if ( nPosBlock1 > 0 )
                                {
                                    Array.Copy( byTempBuffer, 0, this.m_byBuffer, this.m_nEndDataIndex, nPosBlock1 );
                                }
                                Array.Copy( byTempBuffer, nPosBlock1, this.m_byBuffer, 0, nBytesToRead - nPosBlock1 );
                            }
                            else
                            {
                                Array.Copy( byTempBuffer, 0, this.m_byBuffer, this.m_nEndDataIndex, nBytesToRead );
                            }
                            this.m_nEndDataIndex = nEndIndex;

                            if ( DataReceived != null )
                            {
                                // A dispatch is queued only if none is running. A running one
                                // keeps firing while bytes remain, so new data still gets
                                // reported.
                                if ( this.m_bDataReceivedHandlerIdle == true )
                                {
                                    this.m_bDataReceivedHandlerIdle = false;
                                    // user can start to read the data (show bytes avail)
                                    ThreadPool.QueueUserWorkItem( new WaitCallback( CallDataReceivedEvent ) );
                                }
                            }
                        }
                        catch ( System.Exception ex )
                        {
                            log.Error( "Exception: Message: " + ex.Message + " StackTrace: " + ex.StackTrace );
                        }
                        finally
                        {
                            // Released in finally so an exception while copying never leaves
                            // readers locked out.
                            this.m_ThreadSyncEvent.Set();
                        }
                        // A short pause after each chunk gives readers a chance to take the lock.
                        System.Threading.Thread.Sleep( 25 );
                    }
                }
            }
            catch ( System.Exception ex )
            {
                log.Error( "Exception: Message: " + ex.Message + " StackTrace: " + ex.StackTrace );
            }
        } // ReceiveDataThread()

        /// <summary>
        /// Runs on a thread-pool thread and invokes DataReceived with null event arguments every 25
        /// ms while bytes remain and handlers are attached. Handlers are expected to read the data;
        /// if they do not, it keeps firing.
        /// </summary>
        private void CallDataReceivedEvent( object obj )
        {
            try
            {
                try
                {
                    while ( ( BytesToRead > 0 ) && ( DataReceived != null ) )
                    {
                        System.Threading.Thread.Sleep( 25 ); // just in case the threadpool starts before receiving thread is idle
                        DataReceived.Invoke( this, null );
                    }
                }
                catch ( System.Exception ex )
                {
                    log.Error( "Exception: Message: " + ex.Message + " StackTrace: " + ex.StackTrace );
                }
            }
            finally
            {
                // Resetting the flag in finally lets the receiving thread queue a new dispatch
                // even after a handler threw.
                this.m_bDataReceivedHandlerIdle = true;
            }
        } // CallDataReceivedEvent(object obj)

        /// <summary>
        /// Waits at most 500 ms for the lock. If the lock stays busy, the result is 0 even when
        /// data is buffered, so 0 does not prove the buffer is empty.
        /// </summary>
        public int BytesToRead
        {
            /// <summary>Returns the number of bytes in the buffer</summary>
            get
            {
                int nResult = 0;
                if ( m_ThreadSyncEvent.WaitOne( 500, false ) )
                {
                    try
                    {
                        nResult = BytesInBuffer;
                    }
                    catch ( System.Exception ex )
                    {
                        log.Error( "Exception: Message: " + ex.Message + " StackTrace: " + ex.StackTrace );
                    }
                    finally
                    {
                        this.m_ThreadSyncEvent.Set();
                    }
                }
                else
                {
                    log.Debug( "BytesToRead access denied" );
                }

                return nResult;
            } // BytesToRead
        } // BytesToRead

        public int Timeout
        {
            /// <summary>Returns the timeout in ms</summary>
            get
            {
                return m_nTimeOut;
            } // Timeout
            /// <summary>Sets the timeout in ms</summary>
            set
            {
                m_nTimeOut = value;
            } // Timeout
        } // Timeout

        /// <summary>
        /// Measured in blocks of c_nBufferBlockSize bytes, so 8 means 8192 bytes.
        /// </summary>
        public int Size
        {
            /// get the size of the sector in Kb
            get
            {
                return m_nNumKbBlocks;
            } // Size
            /// set the size of the sector in Kb
            set
            {
                int newValue = value;
                if ( newValue <= 0 )
                {
                    throw new System.Exception( "Invalid Argument!" );
                }

                // thread already exists?
                if ( this.m_ReceiveDataThread != null )
                {
                    throw new System.Exception( "Not possible while thread is running!" );
                }

                // Reallocating discards any buffered data, and both indices restart at 0.
                this.m_nEndDataIndex = 0;
                this.m_nStartDataIndex = 0;
                this.m_nNumKbBlocks = newValue;

                this.m_byBuffer = new byte[this.m_nNumKbBlocks * c_nBufferBlockSize];
            } // Size
        } // Size

        /// <summary>
        /// Does nothing if a thread is already registered. Otherwise it empties the buffer, rearms
        /// the terminate event and launches a background thread, which cannot keep the process
        /// alive.
        /// </summary>
        public void Start()
        {
            if ( this.m_ReceiveDataThread != null )
            {
                return;
            }

            Clear();
            // Needed after a Stop, which left the event signaled and would otherwise end the new
            // thread on its first check.
            this.m_evTerminateDataReceiveThread.Reset();

            // Create the thread object.It only starts when Thread.Start( ) is call.
            this.m_ReceiveDataThread = new System.Threading.Thread( new System.Threading.ThreadStart( ReceiveDataThread ) );
            // set a background thread
            this.m_ReceiveDataThread.IsBackground = true;
            // Launch the thread.
            this.m_ReceiveDataThread.Start();

            // The 500 ms pause gives the receiving thread time to begin polling before Start
            // returns.
            System.Threading.Thread.Sleep( 500 );
        } // Start( )

        /// <summary>
        /// Clearing the reference makes the loop condition fail and lets Size and Start be used
        /// again. Stop does not wait for the thread to end, and that thread may still finish a
        /// serial read in progress.
        /// </summary>
        public void Stop()
        {
            this.m_ReceiveDataThread = null;
            this.m_evTerminateDataReceiveThread.Set();
        } // Stop( )

        public void Clear()
        {
            bool bLocked = false;
            try
            {
                // If the lock is not obtained within a second, the buffer is left unchanged and no
                // error is reported.
                if ( m_ThreadSyncEvent.WaitOne( 1000, false ) == true )
                {
                    bLocked = true;
                    this.m_nEndDataIndex = 0;
                    this.m_nStartDataIndex = 0;
                }
            }
            catch ( System.Exception ex )
            {
                log.Error( "Exception: Message: " + ex.Message + " StackTrace: " + ex.StackTrace );
            }
            finally
            {
                if ( bLocked == true )
                {
                    this.m_ThreadSyncEvent.Set();
                }
            }
        } // Clear( )

        /// <summary>
        /// Returns the text before the next end-of-line marker and consumes the marker too,
        /// treating the bytes as ASCII. It throws TimeoutException if the marker does not arrive
        /// within Timeout. It throws a general exception if reading stopped for another reason,
        /// such as a line overrunning the scratch buffer. Bytes consumed before a failure are lost.
        /// </summary>
        public string ReadLine( string strEndOfLine )
        {
            if ( this.m_byTempBuffer == null )
            {
                this.m_byTempBuffer = new byte[4 * c_nBufferBlockSize];
            }
            // The marker is matched as ASCII bytes, one byte per character.
            byte[] byEndOfLine = Encoding.Convert( Encoding.Unicode, Encoding.ASCII, Encoding.Unicode.GetBytes( strEndOfLine ) );

            int nCount = 0;
            long lStartTicks = SysUtil.GetTickCount();

            bool bPatternFound = false;
            bool bTimeout = false;
            bool bLocked = false;

            try
            {
                if ( m_ThreadSyncEvent.WaitOne( this.m_nTimeOut, false ) == false )
                {
                    bTimeout = true;
                }
                else
                {
                    bLocked = true;
                    int nMatchPos = 0;
                    while ( ( bPatternFound == false ) && ( bTimeout == false ) )
                    {
                        // Reads one byte at a time so the search stops right after the marker and
                        // leaves later data in the buffer.
                        int nBytesRead = ReadData( this.m_byTempBuffer, nCount, 1, true );

                        long lCurrTicks = SysUtil.GetTickCount();
                        // The tick count can wrap, and the second form adds the ticks before and
                        // after the wrap. Example: start 2147483000 and current 500 give 500 + 647
                        // = 1147 ms.
                        long lOccupiedMS = lCurrTicks >= lStartTicks ? lCurrTicks - lStartTicks : lCurrTicks + ( int.MaxValue - lStartTicks );
                        if ( lOccupiedMS >= this.m_nTimeOut )
                        {
                            bTimeout = true;
                        }
                        else if ( nBytesRead > 0 )
                        {
                            if ( this.m_byTempBuffer[nCount] != byEndOfLine[nMatchPos] )
                            {
                                // A mismatch restarts matching at the first marker byte.
                                nMatchPos = 0;
                            }
                            else
                            {
                                bPatternFound = ( ( ++nMatchPos ) >= byEndOfLine.Length );
                            }
                            nCount++;
                        }
                        else
                        {
                            // No data yet: release the lock so the receiving thread can store new
                            // bytes, then wait for the lock again for no longer than the time
                            // left.
                            this.m_ThreadSyncEvent.Set();
                            bLocked = false;

                            // Sleep
                            if ( this.m_nTimeOut > lOccupiedMS )
                            {
                                bLocked = m_ThreadSyncEvent.WaitOne( (int)( this.m_nTimeOut - lOccupiedMS ), false );
                            }
                            if ( bLocked == false )
                            {
                                bTimeout = true;
                            }
                        }
                    }
                }
            }
            catch ( System.Exception ex )
            {
                log.Error( "Exception: Message: " + ex.Message + " StackTrace: " + ex.StackTrace );
            }
            finally
            {
                if ( bLocked == true )
                {
                    this.m_ThreadSyncEvent.Set();
                }
            }

            string strResult = "";
            if ( bPatternFound == true )
            {
                // A line holding only the marker gives nCount equal to the marker length and
                // returns an empty string. Example: "AB\r\n" with marker "\r\n" gives nCount 4,
                // and the first 2 bytes become "AB".
                if ( nCount > strEndOfLine.Length )
                {
                    byte[] byResult = Encoding.Convert( Encoding.ASCII, Encoding.Unicode, this.m_byTempBuffer, 0, nCount - strEndOfLine.Length );
                    strResult = new string( Encoding.Unicode.GetChars( byResult ) );
                }
            }
            else
            {
                if ( bTimeout == true )
                {
                    throw new TimeoutException();
                }
                else
                {
                    throw new System.Exception( "EndOfLine marker not found." );
                }
            }

            return strResult;
        } // ReadLine( string strEndOfLine )

        /// <summary>
        /// Fills byBuffer from nOffset with up to nCount bytes, waiting for more until Timeout
        /// elapses, and returns how many bytes it got. On timeout it logs and returns the partial
        /// count instead of throwing. It returns 0 if the lock was never obtained.
        /// </summary>
        public int Read( byte[] byBuffer, int nOffset, int nCount )
        {
            bool bTimeout = false;
            bool bLocked = false;
            int nResult = 0;

            long lStartTicks = SysUtil.GetTickCount();
            try
            {
                if ( m_ThreadSyncEvent.WaitOne( this.m_nTimeOut, false ) == false )
                {
                    bTimeout = true;
                }
                else
                {
                    bLocked = true;
                    while ( ( bTimeout == false ) && ( nResult != nCount ) )
                    {
                        int nBytesRead = ReadData( byBuffer,
                            nOffset + nResult,
                            nCount - nResult,
                            true );

                        if ( nBytesRead > 0 )
                        {
                            nResult += nBytesRead;
                            if ( nResult == nCount )
                            {
                                break;
                            }
                        }

                        long lCurrTicks = SysUtil.GetTickCount();
                        long lOccupiedMS = lCurrTicks >= lStartTicks ? lCurrTicks - lStartTicks : lCurrTicks + ( int.MaxValue - lStartTicks );
                        if ( lOccupiedMS >= this.m_nTimeOut )
                        {
                            bTimeout = true;
                        }
                        else
                        {
                            // Between attempts the lock is handed back so the receiving thread can
                            // add data. The new wait is bounded by the time left.
                            this.m_ThreadSyncEvent.Set();
                            bLocked = false;
                            // Sleep
                            if ( this.m_nTimeOut > lOccupiedMS )
                            {
                                bLocked = m_ThreadSyncEvent.WaitOne( (int)( this.m_nTimeOut - lOccupiedMS ), false );
                            }
                            if ( bLocked == false )
                            {
                                bTimeout = true;
                            }
                        }
                    }
                }
            }
            catch ( System.Exception ex )
            {
                log.Error( "Exception: Message: " + ex.Message + " StackTrace: " + ex.StackTrace );
            }
            finally
            {
                if ( bLocked == true )
                {
                    this.m_ThreadSyncEvent.Set();
                }
            }

            if ( bTimeout == true )
            {
                log.InfoFormat( "Read[{0}/{1}]: Timeout: {2}", nCount, nResult, m_nTimeOut );
            }

            return nResult;
        } // Read( byte[] byBuffer, int nOffset, int nCount )

        private static readonly ILog log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
        /// <summary>
        /// Raised only from a thread-pool thread, never on the caller's thread, with null event
        /// arguments.
        /// </summary>
        public event SerialDataReceivedEventHandler DataReceived;
    } // internal class SerialDataBuffer
} // namespace ALRINOR.Zeno.Utilities
