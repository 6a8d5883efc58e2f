/*
 * Records raw GNSS receiver messages during a survey into a record database (.m00), a binary file
 * (.nov), or both, as selected by CurrentLoggingFormat. Setting Device subscribes the logger to
 * the receiver's connect, disconnect and antenna events. StartLogging opens and seeds storage,
 * subscribes OnNewBinaryMessage and OnPositionAccuracyChanged, and then starts the device's
 * logging. Stream messages are checked and appended to the binary file; message objects are
 * filtered, converted and stored as database records, while position and DOP messages drive the
 * estimated accuracy raised as an event. StartPointOccupation, StopPointOccupation and
 * AbortPointOccupation switch between static and kinematic intervals, and bracket each interval
 * with start and end records.
 */
using System;
using System.IO;
using System.Reflection;

using ALRINOR.Zeno.GNSS.Devices;
using static ALRINOR.Zeno.GNSS.Devices.GNSSDeviceEvents;
using static ALRINOR.Zeno.GNSS.Devices.GNSSDataLoggingSystemEvents;
using static ALRINOR.Zeno.GNSS.Devices.GNSSPositioningSystemEvents;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// All session state lives in the fields below, which both the public control methods and the
	/// device callbacks read and write, so the order in which those calls arrive decides what is
	/// stored.
	/// </summary>
	class GNSSDataLogger : IGNSSRawDataLogging, IGNSSRawDataLoggingEvents, IGNSSJobInfo
	{
		private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Both format arrays are returned as-is by their properties, so every caller gets the same
		/// array instance.
		/// </summary>
		private static GNSSMessageFormat[] s_arrSupportedMessageFormats = new GNSSMessageFormat[] { GNSSMessageFormat.Novatel };
		private static GNSSLoggingFormat[] s_arrSupportedLoggingFormats = new GNSSLoggingFormat[] { GNSSLoggingFormat.AlrinorMeasurementDatabase, GNSSLoggingFormat.Novatel };


		/// <summary>
		/// These job values go into the job record that SetupStorage writes; only Name, Description
		/// and Creator can be changed through IGNSSJobInfo, and a change takes effect at the next
		/// SetupStorage.
		/// </summary>
		private string m_strJobName = "GNSS Survey";
		private string m_strJobDescription = "GNSS Survey";
		private string m_strJobCreator = "Example Surveying Ltd";
		private string m_strJobAgency= "Mobile GIS";

		// default 
		private uint m_ulMinTimeCode = 5*1000;		// in msec
		/// <summary>
		/// SetInitialValuesForEstimatedPositionAccuracy overwrites these four thresholds for each
		/// antenna and device kind; the values here match its single-frequency branch.
		/// </summary>
		private uint m_ulMinTimePhase = 10*60*1000;	// in msec	 //10 Minutes
		private double m_dPosAccuracyCode = 0.5;	// in m
		private double m_dPosAccuracyPhase = 0.05;	// in m

		/// <summary>
		/// Last accuracy reported by the device through OnPositionAccuracyChanged, in metres; it
		/// stays NaN until the first report arrives.
		/// </summary>
		private double m_dPosAccuracy = double.NaN;
		/// <summary>
		/// Backing field for EstimatedPositionAccuracy, where NaN means no estimate; StopLogging
		/// resets it directly, bypassing the change event.
		/// </summary>
		private double m_dEstimatedPosAccuracy = double.NaN;


		private double m_dLoggingRateStatic = 1.0;
		/// <summary>
		/// Seconds between stored kinematic observations; values of 1.0 or less store every
		/// kinematic observation.
		/// </summary>
		private double m_dLoggingRateKinematic = 5.0;

		/// <summary>
		/// Unknown until a point occupation starts, Static during an occupation, and Kinematic
		/// after StopPointOccupation; observations are not stored while the state is Unknown.
		/// </summary>
		private GNSSObservationLoggingState m_eLoggingState = GNSSObservationLoggingState.Unknown;
		/// <summary>
		/// Time of the first observation stored in the current static occupation, and the start of
		/// the fix duration used when handling PseudoRangeDOP messages. It is reset whenever
		/// tracking is lost or the occupation ends.
		/// </summary>
		private GNSSTime m_PointOccupyStartTime;

		/// <summary>
		/// Whether a caller requested logging; IsLogging also requires the device's own logging to
		/// still be running.
		/// </summary>
		private bool m_bLoggingStarted = false;
		/// <summary>
		/// Set only by StoreIntervalRecord: true after a start record, false after an end record.
		/// </summary>
		private bool m_bIntervalStarted = false;
		/// <summary>
		/// Becomes true once the phase-level fix time is reached; from then on DOP messages no
		/// longer change the estimate until tracking is lost.
		/// </summary>
		private bool m_bContinousTracking = false;
		/// <summary>
		/// Pending request to open a new interval. It is carried out at the next observation that
		/// reaches storage, so the interval start record carries that observation's time.
		/// </summary>
		private bool m_bStoreIntervalRecord = false;

		private GNSSTime m_LastStoredObsTime = new GNSSTime();
		/// <summary>
		/// The last stored time drives the kinematic rate throttle. The last received time, which
		/// also includes throttled observations, becomes the end time when an interval is closed.
		/// </summary>
		private GNSSTime m_LastReceivedObsTime = new GNSSTime();

		/// <summary>
		/// Flag value; both formats can be active at once.
		/// </summary>
		private GNSSLoggingFormat m_LogFormat = GNSSLoggingFormat.AlrinorMeasurementDatabase;
		
		/// <summary>
		/// Base name without extension; OpenStorage appends ".m00" and ".nov".
		/// </summary>
		string m_strStorageName;
		MdbDataStorage m_DataStorage;

		System.IO.FileStream	m_NovatelFileStream;
		


		IGNSSDevice m_GNSSDevice;
		/// <summary>
		/// The same object as m_GNSSDevice, seen through its logging interface; it is null when the
		/// device does not implement that interface.
		/// </summary>
		IGNSSDataLoggingSystem m_DataLoggingSystem;

		/// <summary>
		/// These handler delegates are created once in the constructor, so the same instances can
		/// later be removed from the device events.
		/// </summary>
		OnConnectedEventHandler				m_evhOnGNSSDeviceConnected;
		OnDisconnectedEventHandler			m_evhOnGNSSDeviceDisconnected;
		OnNewBinaryMessageEventHandler		m_evhOnNewBinaryMessage;
		OnRoverAntennaChangedEventHandler	m_evhOnRoverAntennaChanged;
		OnPositionAccuracyChangedEventHandler	m_evhOnPositionAccuracyChanged;

        /// <summary>
        /// Custom accessors keep subscribers in the private delegate fields further down, and the
        /// class raises each event by invoking that field after a null check.
        /// </summary>
        public event GNSSRawDataLoggingEvents.OnLoggingStartedEventHandler OnLoggingStarted
        {
            add
            {
                m_OnLoggingStarted = (GNSSRawDataLoggingEvents.OnLoggingStartedEventHandler)System.Delegate.Combine(m_OnLoggingStarted, value);
            }
            remove
            {
                m_OnLoggingStarted = (GNSSRawDataLoggingEvents.OnLoggingStartedEventHandler)System.Delegate.Remove(m_OnLoggingStarted, value);
            }
        }

        public event GNSSRawDataLoggingEvents.OnLoggingStoppedEventHandler OnLoggingStopped
        {
            add
            {
                m_OnLoggingStopped = (GNSSRawDataLoggingEvents.OnLoggingStoppedEventHandler)System.Delegate.Combine(m_OnLoggingStopped, value);
            }
            remove
            {
                m_OnLoggingStopped = (GNSSRawDataLoggingEvents.OnLoggingStoppedEventHandler)System.Delegate.Remove(m_OnLoggingStopped, value);
            }
        }

        public event GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler OnPointOccupationStarted
        {
            add
            {
                m_OnPointOccupationStarted = (GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler)System.Delegate.Combine(m_OnPointOccupationStarted, value);
            }
            remove
            {
                m_OnPointOccupationStarted = (GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler)System.Delegate.Remove(m_OnPointOccupationStarted, value);
            }
        }
        /// <summary>
        /// Stopped and Aborted reuse the Started delegate type, so their handlers take the same
        /// signature.
        /// </summary>
        public event GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler OnPointOccupationStopped
        {
            add
            {
                m_OnPointOccupationStopped = (GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler)System.Delegate.Combine(m_OnPointOccupationStopped, value);
            }
            remove
            {
                m_OnPointOccupationStopped = (GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler)System.Delegate.Remove(m_OnPointOccupationStopped, value);
            }
        }
        public event GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler OnPointOccupationAborted
        {
            add
            {
                m_OnPointOccupationAborted = (GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler)System.Delegate.Combine(m_OnPointOccupationAborted, value);
            }
            remove
            {
                m_OnPointOccupationAborted = (GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler)System.Delegate.Remove(m_OnPointOccupationAborted, value);
            }
        }
        /// <summary>
        /// Raised only from the EstimatedPositionAccuracy setter, and only when its change test
        /// passes.
        /// </summary>
        public event GNSSRawDataLoggingEvents.OnEstimatedPositionAccuracyChangedEventHandler OnEstimatedPositionAccuracyChanged
        {
            add
            {
                m_OnEstimatedPositionAccuracyChanged = (GNSSRawDataLoggingEvents.OnEstimatedPositionAccuracyChangedEventHandler)System.Delegate.Combine(m_OnEstimatedPositionAccuracyChanged, value);
            }
            remove
            {
                m_OnEstimatedPositionAccuracyChanged = (GNSSRawDataLoggingEvents.OnEstimatedPositionAccuracyChangedEventHandler)System.Delegate.Remove(m_OnEstimatedPositionAccuracyChanged, value);
            }
        }




		private GNSSRawDataLoggingEvents.OnLoggingStartedEventHandler m_OnLoggingStarted;
		private GNSSRawDataLoggingEvents.OnLoggingStoppedEventHandler m_OnLoggingStopped;
		private GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler m_OnPointOccupationStarted;
		private GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler m_OnPointOccupationStopped;
		private GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler m_OnPointOccupationAborted;
		private GNSSRawDataLoggingEvents.OnEstimatedPositionAccuracyChangedEventHandler m_OnEstimatedPositionAccuracyChanged;


		/// <summary>
		/// Read by OpenStorage at each start, so a new name applies from the next StartLogging.
		/// </summary>
		public string StorageName
		{
			get
			{
				return m_strStorageName;
			}
			set
			{
				if (IsLogging())
				{
					throw new System.Exception("Storage name can not be changed while the system is logging data!");
				}
				m_strStorageName = value;
			}
		}

		
		/// <summary>
		/// Swaps the receiver: it stops the old logging system, checks that the new one supports
		/// the binary message format, moves the device event subscriptions to the new device, and
		/// recomputes the accuracy thresholds.
		/// </summary>
		public IGNSSDevice Device
		{
			get
			{
				return m_GNSSDevice;
			}
			set
			{
				// only use this if not logging yet
				if (IsLogging())
				{
					throw new System.Exception("Not possible while the system is logging data.");
				}
				// The old device's logging is stopped here even though this logger itself is not
				// logging.
				if (m_DataLoggingSystem != null && m_DataLoggingSystem.IsLogging())
				{
					m_DataLoggingSystem.StopLogging();
				}
				m_DataLoggingSystem = null;
				IGNSSDevice newGNSSDevice = value as IGNSSDevice;
				if (newGNSSDevice != null)
				{
					IGNSSDataLoggingSystem newDataLoggingSystem = newGNSSDevice as IGNSSDataLoggingSystem;
					// A device without the logging interface is still accepted; StartLogging then
					// only sets the started flag and opens no storage.
					if (newDataLoggingSystem != null)
					{
						bool bSupportsNovatelFormat = false;
						GNSSMessageFormat[] arrayMessageFormat = newDataLoggingSystem.SupportedMessageFormats;
						foreach (GNSSMessageFormat supportedMessageFormat in arrayMessageFormat)
						{
							if (supportedMessageFormat == GNSSMessageFormat.Novatel)
							{
								bSupportsNovatelFormat = true;
								break;
							}
						}
						if (!bSupportsNovatelFormat)
						{
							// When this throws, m_DataLoggingSystem has already been set to null,
							// while m_GNSSDevice and its event subscriptions stay as they were.
							throw new System.ArgumentException("Raw data logging in novatel format not supported!");
						}
					}
					m_DataLoggingSystem = newDataLoggingSystem;
				}

				// Unsubscribing before the swap keeps the old device from calling into this logger
				// afterwards.
				if (m_GNSSDevice != null)
				{
					((IGNSSDeviceEvents)m_GNSSDevice).OnConnected -= m_evhOnGNSSDeviceConnected;
					((IGNSSDeviceEvents)m_GNSSDevice).OnDisconnected -= m_evhOnGNSSDeviceDisconnected;
					((IGNSSDeviceEvents)m_GNSSDevice).OnRoverAntennaChanged -= m_evhOnRoverAntennaChanged;
				}
				m_GNSSDevice = newGNSSDevice;
				if (m_GNSSDevice != null)
				{
					((IGNSSDeviceEvents)m_GNSSDevice).OnConnected += m_evhOnGNSSDeviceConnected;
					((IGNSSDeviceEvents)m_GNSSDevice).OnDisconnected += m_evhOnGNSSDeviceDisconnected;
					((IGNSSDeviceEvents)m_GNSSDevice).OnRoverAntennaChanged += m_evhOnRoverAntennaChanged;
				}

				// set some initial values for EstimatedPositionAccuracy
				SetInitialValuesForEstimatedPositionAccuracy();
			}
		}

		/// <summary>
		/// Read-only; it changes only through the logging and point-occupation methods and the
		/// BestPosition handling.
		/// </summary>
		public GNSSObservationLoggingState LoggingState
		{
			get 
			{
				return m_eLoggingState;
			}
		}

		public double LoggingRateStatic
		{
			get
			{
				return m_dLoggingRateStatic;
			}
			set
			{
				m_dLoggingRateStatic = value;
			}
		}

		public double LoggingRateKinematic
		{
			get
			{
				return m_dLoggingRateKinematic;
			}
			set
			{
				m_dLoggingRateKinematic = value;
			}
		}


		/// <summary>
		/// The setter forwards every value to the device, but records and announces it only on a
		/// real change.
		/// </summary>
		public double EstimatedPositionAccuracy
		{
			get
			{
				return m_dEstimatedPosAccuracy;
			}
			set
			{
				// let the device know about it for logging to file
				double dEstimatedPosAccuracy = value;
				// This is an exact runtime-type match, so subclasses of GNSSNovatelDevice are not
				// updated.
				if(m_GNSSDevice != null && m_GNSSDevice.GetType()==typeof(GNSSNovatelDevice))
				{
					((GNSSNovatelDevice)m_GNSSDevice).EstimatedPositionAccuracy = dEstimatedPosAccuracy;
				}
				// The estimate counts as changed on a switch between NaN and a number, or on a
				// difference above 0.01 m. For example, 0.500 to 0.505 raises nothing, 0.5 to 0.3
				// raises the event, and NaN to NaN fails all three tests because Math.Abs of NaN
				// compared with 0.01 is false.
				if ((double.IsNaN(dEstimatedPosAccuracy) && !double.IsNaN(m_dEstimatedPosAccuracy))
					|| 
					(!double.IsNaN(dEstimatedPosAccuracy) && double.IsNaN(m_dEstimatedPosAccuracy))
					||
					Math.Abs(m_dEstimatedPosAccuracy-dEstimatedPosAccuracy) > 0.01
					)
				{
					m_dEstimatedPosAccuracy = dEstimatedPosAccuracy;
					if (m_OnEstimatedPositionAccuracyChanged != null)
					{
						m_OnEstimatedPositionAccuracyChanged(dEstimatedPosAccuracy);
					}
					log.Info(string.Format("EstimatedAccuracy changed: {0,0:0.000}", dEstimatedPosAccuracy));
				}
			}
		}


        public GNSSMessageFormat[] SupportedMessageFormats
        {
            get
            {
                return s_arrSupportedMessageFormats;
            }
        }

        public GNSSLoggingFormat[] SupportedLoggingFormats
        {
            get
            {
                return s_arrSupportedLoggingFormats;
            }
        }

        /// <summary>
        /// Only the two known flag bits are accepted; 0 passes and turns off both outputs. The
        /// setter does not check IsLogging, and OpenStorage, OnNewBinaryMessage and CloseStorage
        /// each read the value at the moment they run.
        /// </summary>
        public GNSSLoggingFormat CurrentLoggingFormat
        {
            get
            {
                return m_LogFormat;
            }
            set
            {
                if ((value & ~GNSSLoggingFormat.AlrinorMeasurementDatabase & ~GNSSLoggingFormat.Novatel) != 0)
                {
                    throw new System.ArgumentException();
                }
                else
                {
                    m_LogFormat = value;
                }
            }
        }
		
		/// <summary>
		/// Creating the handlers once means the += in Device and StartLogging and the -= in Device,
		/// StopLogging and the finalizer all refer to the same delegate instances.
		/// </summary>
		public GNSSDataLogger()
		{
			m_evhOnNewBinaryMessage = new OnNewBinaryMessageEventHandler(OnNewBinaryMessage);
			m_evhOnGNSSDeviceConnected = new OnConnectedEventHandler(OnGNSSDeviceConnected);
			m_evhOnGNSSDeviceDisconnected = new OnDisconnectedEventHandler(OnGNSSDeviceDisconnected);
			m_evhOnRoverAntennaChanged = new OnRoverAntennaChangedEventHandler(OnRoverAntennaChanged);
			m_evhOnPositionAccuracyChanged = new OnPositionAccuracyChangedEventHandler(OnPositionAccuracyChanged);
		}
		
		/// <summary>
		/// On finalization the logger drops its device subscriptions, and if a logging system is
		/// attached it writes the closing records and closes both outputs.
		/// </summary>
		~GNSSDataLogger()
		{
			if (m_GNSSDevice != null)
			{
				((IGNSSDeviceEvents)m_GNSSDevice).OnConnected -= m_evhOnGNSSDeviceConnected;
				((IGNSSDeviceEvents)m_GNSSDevice).OnDisconnected -= m_evhOnGNSSDeviceDisconnected;
				((IGNSSDeviceEvents)m_GNSSDevice).OnRoverAntennaChanged -= m_evhOnRoverAntennaChanged;
			}
			if (m_DataLoggingSystem != null)
			{
				CloseStorage();
			}
		}
		
		
		/// <summary>
		/// It reuses an existing database object and opens it only if it is closed; the binary file
		/// is opened once per session. For example, StorageName "Job1" gives Job1.m00 and Job1.nov.
		/// Any exception is logged and rethrown to StartLogging.
		/// </summary>
		private void OpenStorage()
		{
			try 
			{
                if ((CurrentLoggingFormat & GNSSLoggingFormat.AlrinorMeasurementDatabase) == GNSSLoggingFormat.AlrinorMeasurementDatabase)
                {
                    if (m_DataStorage == null)
                    {
                        m_DataStorage = new MdbDataStorage();
                    }
                    if (!m_DataStorage.IsOpen())
                    {
                        m_DataStorage.Open(m_strStorageName + ".m00");
                    }
                }
                if ((CurrentLoggingFormat & GNSSLoggingFormat.Novatel) == GNSSLoggingFormat.Novatel)
                {
                    if (m_NovatelFileStream == null)
                    {
                        m_NovatelFileStream = System.IO.File.Open(m_strStorageName + ".nov", FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
                        // Seeking to the end makes new messages append to an existing .nov file
                        // instead of overwriting it.
                        m_NovatelFileStream.Seek(0, System.IO.SeekOrigin.End);
                    }
                }
            }
			catch (System.Exception e)
			{
				log.Debug("Exception: StackTrace: " + e.StackTrace + " Message: " + e.Message);
				throw e;
			}
		}

        /// <summary>
        /// Writes, in order, the header, job, system, survey start, antenna type and moving antenna
        /// height records, then flushes. StartLogging calls it right after OpenStorage, so every
        /// start, including the restart on an antenna change, adds another such block to the same
        /// database.
        /// </summary>
        private void SetupStorage()
		{
			try
			{
				if (m_DataStorage != null && (CurrentLoggingFormat & GNSSLoggingFormat.AlrinorMeasurementDatabase) == GNSSLoggingFormat.AlrinorMeasurementDatabase)
				{
					// header
					{
						// store header record
						AlrinorMdbHeaderRecord rec = new AlrinorMdbHeaderRecord();
						m_DataStorage.Store(rec);

						// store job info record
						AlrinorMdbJobRecord recJobInfo = new AlrinorMdbJobRecord();
						recJobInfo.strName = m_strJobName;
						recJobInfo.strDescription = m_strJobDescription;
						recJobInfo.strCreator = m_strJobCreator;
						recJobInfo.strAgency = m_strJobAgency;
						m_DataStorage.Store(recJobInfo);
	
						// store system record
						AlrinorMdbSystemRecord recSysInfo = new AlrinorMdbSystemRecord();
						ISurveyDeviceInfo deviceInfo = m_GNSSDevice as ISurveyDeviceInfo;
						string sEquipmentNumber = deviceInfo.Name;
						// Longer names are cut to their first five characters; for example, a
						// seven-character name keeps characters 0 to 4.
						if (!string.IsNullOrEmpty(sEquipmentNumber) && sEquipmentNumber.Length > 5)
						{
							sEquipmentNumber = sEquipmentNumber.Substring(0,5);
						}
						recSysInfo.strInstrumentId = sEquipmentNumber;
						
						// These zeros remain whenever the firmware string cannot be parsed,
						// because the catch below swallows the failure.
						recSysInfo.unFirmwareRelease = 0;
						recSysInfo.unFirmwareVersion = 0;
						
						try
						{
							if (m_GNSSDevice is ISirfStarDevice)
							{
								// Takes five characters starting at index 6 and splits them on
								// '.'. With three parts X.Y.Z, the version is X and the release is
								// Y*10+Z; for example, "2.3.1" gives version 2 and release 31. Any
								// other shape gives version 4 and release 0.
								string str = deviceInfo.FirmwareVersion.Substring(6,5);

								string[] arrElems = str.Split('.');
								if (arrElems.Length == 3)
								{
									recSysInfo.unFirmwareRelease = (ushort)(ushort.Parse(arrElems[1])*10 + ushort.Parse(arrElems[2]));
									recSysInfo.unFirmwareVersion = ushort.Parse(arrElems[0]);
								}
								else
								{
									recSysInfo.unFirmwareRelease = 0;
									recSysInfo.unFirmwareVersion = 4;
									log.Debug("FirmwareVersion: "+deviceInfo.FirmwareVersion);
								}
							}
							else if (m_GNSSDevice is GNSSNovatelDevice)
							{
								// A trailing non-digit is removed before parsing; then the integer
								// part becomes the version and the fraction times 1000, rounded,
								// becomes the release. For example, "3.4a" becomes 3.4, giving
								// version 3 and release 400.
								string str = deviceInfo.FirmwareVersion;
								if (!Char.IsNumber(str[str.Length-1]))
								{
									log.Info("Firmware Version: " +deviceInfo.FirmwareVersion);
									str = str.Substring(0, str.Length-1);
								}
								double dVersion = double.Parse(str);
								double dFloor = Math.Floor(dVersion);
								recSysInfo.unFirmwareVersion = (ushort)dFloor;
								recSysInfo.unFirmwareRelease = (ushort)Math.Round((dVersion-dFloor)*1000);

							}
						}
						catch {}

						try
						{
							// The equipment string is assigned before the parse, so it is kept
							// even when the numeric ID fails. The ID is parsed from the fourth
							// character on; for example, "ABC12345" gives 12345.
							recSysInfo.strEquipmentNo = deviceInfo.SerialNumber;  
							recSysInfo.ulSerialNrId = UInt32.Parse(deviceInfo.SerialNumber.Substring(3));   
						}
						catch {}
						
						recSysInfo.bySensorType = (byte)m_GNSSDevice.SensorType;

						m_DataStorage.Store(recSysInfo);
					}

					// add a survey start record into the database
					{
						// Paired with the SurveyStop record that CloseStorage writes.
						AlrinorMdbSurveyRecord recSurveyStart = new AlrinorMdbSurveyRecord(SurveyRecordState.SurveyStart);
						m_DataStorage.Store(recSurveyStart);
					}

					// antenna information
					IGNSSPositioningSystem posSystem = (IGNSSPositioningSystem)m_GNSSDevice;
					{

						// antenna type eg. AX1201
						AlrinorMdbAntennaTypeRecord recAntType = new AlrinorMdbAntennaTypeRecord();
						recAntType.strAntennaName = m_GNSSDevice.RoverAntenna.Name;
						recAntType.strIGSAntennaName = m_GNSSDevice.RoverAntenna.IGSName;
						recAntType.byAntennaType = (byte)(m_GNSSDevice.RoverAntenna.Code);
						// The content flag is 0 when the antenna type has the L2 bit and 1
						// otherwise.
						bool bLocal = (m_GNSSDevice.RoverAntenna.Type & GNSSAntennaType.L2) == GNSSAntennaType.L2;
						recAntType.byAntennaContentFlag = bLocal ? (byte)0 : (byte)1;

						m_DataStorage.Store(recAntType);
					}

					// moving antenna height
					{
						// Antenna height is stored as a float, with the second constructor
						// argument set to true.
						double dAntennaHeight = m_GNSSDevice !=null ? posSystem.AntennaHeight : 0.0;
						AlrinorMdbMovingAntennaHeightRecord recMovingAntHeight = new AlrinorMdbMovingAntennaHeightRecord((float)dAntennaHeight, true);
						m_DataStorage.Store(recMovingAntHeight);
					}
					
           			// Flushing puts the setup block on disk before the first message records are
           			// stored.
           			m_DataStorage.Flush();
				}
			}
			catch (System.Exception e)
			{
				log.Debug("Exception: StackTrace: " + e.StackTrace + " Message: " + e.Message);
				throw e;
			}
		}

		/// <summary>
		/// Closes a still-open interval with the last received observation time, writes SurveyStop
		/// and closes the database, then closes the binary file. m_DataStorage is cleared in every
		/// case, so the next OpenStorage creates a fresh object.
		/// </summary>
		private void CloseStorage()
		{
			try 
			{
                if ((CurrentLoggingFormat & GNSSLoggingFormat.AlrinorMeasurementDatabase) == GNSSLoggingFormat.AlrinorMeasurementDatabase
                    &&
                    m_DataStorage != null && m_DataStorage.IsOpen())
				{
                    if (m_bIntervalStarted)
                    {
                        StoreIntervalRecord(false, m_LastReceivedObsTime);
                    }

					AlrinorMdbSurveyRecord rec = new AlrinorMdbSurveyRecord(SurveyRecordState.SurveyStop);
					m_DataStorage.Store(rec);


					m_DataStorage.Close();
				}
                if ((CurrentLoggingFormat & GNSSLoggingFormat.Novatel) == GNSSLoggingFormat.Novatel)
                {
                    if (m_NovatelFileStream != null)
                    {
                        m_NovatelFileStream.Close();
                    }
                    m_NovatelFileStream = null;
                }
                m_DataStorage = null;
			}
			catch (System.Exception e)
			{
				log.Debug("Exception: StackTrace: " + e.StackTrace + " Message: " + e.Message);
				throw e;
			}
		}


		/// <summary>
		/// A start record gets a new interval ID; an end record gets the INTERVAL_ENDS flag. STATIC
		/// reflects the state at the time of the call. For example, StopPointOccupation closes its
		/// interval before switching to Kinematic, so that end record carries STATIC, while the
		/// start record written at the next observation does not.
		/// </summary>
		private void StoreIntervalRecord(bool bStartInterval, GNSSTime ObsTime)
		{
			try 
			{
				if (m_DataStorage != null)
				{
					// The flag changes only when storage exists, so without a database no interval
					// is ever considered open.
					m_bIntervalStarted = bStartInterval;
					AlrinorMdbIntervalRecord rec = new AlrinorMdbIntervalRecord();
					if (bStartInterval)
					{
						m_DataStorage.CreateIntervalID();
					}
					else
					{
						rec.byIntervalFlag |= IntervalFlag.INTERVAL_ENDS;
					}

					if (this.m_eLoggingState == GNSSObservationLoggingState.Static)
					{
						rec.byIntervalFlag |= IntervalFlag.STATIC;
					}
					rec.ObsStartOrEndTime = ObsTime;

					m_DataStorage.Store(rec);
					m_DataStorage.Flush();
										
				}
			}
			catch (System.Exception e)
			{
				log.Debug("Exception: StackTrace: " + e.StackTrace + " Message: " + e.Message);
				throw e;
			}
		}


		/// <summary>
		/// Device callback with two independent paths: stream messages are appended to the binary
		/// file, and message objects go to the database. Exceptions are logged and not rethrown, so
		/// they do not propagate back into the device's event raise.
		/// </summary>
		private void OnNewBinaryMessage(object objMsg)
		{
			try
			{
                if (objMsg is Stream && m_NovatelFileStream != null && (CurrentLoggingFormat & GNSSLoggingFormat.Novatel) == GNSSLoggingFormat.Novatel)
                {
                    // store message also in novatel binary file
                    byte[] buffer = null;
                    // ToArray returns only the written data of the stream. That data is what gets
                    // checked and written.
                    if (objMsg is MemoryStream)
                    {
                        buffer = ((MemoryStream)objMsg).ToArray();
                    }
                    else
                    {
                        // A non-memory stream is read from its current position into a buffer of
                        // its full Length.
                        buffer = new byte[((Stream)objMsg).Length];
                        ((Stream)objMsg).Read(buffer, 0, buffer.Length);
                    }

                    // An invalid message returns here, so it reaches neither output.
                    if (!NovatelBinaryMsgFormat.CheckMessage(buffer))
                    {
                        log.Info("Invalid Binary Message received!");
                        return;
                    }
                    else
                    {
                        m_NovatelFileStream.Write(buffer, 0, buffer.Length);
                        m_NovatelFileStream.Flush();
                    }
                }

                if (m_DataStorage != null && m_DataStorage.IsOpen() && (CurrentLoggingFormat & GNSSLoggingFormat.AlrinorMeasurementDatabase) == GNSSLoggingFormat.AlrinorMeasurementDatabase)
                {
                    if (objMsg is NovatelMessage)
                    {
                        NovatelMessage novatelMsg = (NovatelMessage)objMsg;
                        switch (novatelMsg.Type)
                        {
                            case MessageType.BestPosition:
                                {
                                    NovatelBestPositionMessage pos = (NovatelBestPositionMessage)objMsg;
                                    // Without a usable fix (no solution, status not computed, or
                                    // fewer than 4 satellites), tracking and the occupation start
                                    // are reset and the estimate is cleared. A Kinematic state
                                    // falls back to Unknown, which stops storing observations
                                    // until the next occupation; a Static state is kept.
                                    if (pos.ulPositionType == (uint)PositionType.NO_SOLUTION || pos.ulSolutionStatus != (uint)SolutionStatus.SOL_COMPUTED || pos.byNumSatsUsed < 4)
                                    {
                                        m_bContinousTracking = false;
                                        m_PointOccupyStartTime.Reset();
                                        EstimatedPositionAccuracy = double.NaN;
                                        if (m_eLoggingState == GNSSObservationLoggingState.Kinematic)
                                        {
                                            m_eLoggingState = GNSSObservationLoggingState.Unknown;
                                        }
                                    }
                                    else if (m_bLoggingStarted && double.IsNaN(EstimatedPositionAccuracy))
                                    {
                                        // The code-level estimate is the smaller of the device
                                        // accuracy and the code threshold, or NaN while the device
                                        // accuracy is unknown. For example, 0.8 and 0.5 give 0.5,
                                        // and 0.2 and 0.5 give 0.2.
                                        EstimatedPositionAccuracy = double.IsNaN(m_dPosAccuracy) || (m_dPosAccuracy < m_dPosAccuracyCode) ? m_dPosAccuracy : m_dPosAccuracyCode;
                                    }
                                    // Position messages are used only for the estimate and are
                                    // never stored.
                                    return;
                                }
                            case MessageType.PseudoRangeDOP:
                                {
                                    // Runs only during a static occupation that already has a
                                    // stored observation and has not yet reached continuous
                                    // tracking.
                                    if (!m_bContinousTracking && m_PointOccupyStartTime.IsValid())
                                    {
                                        NovatelPseudoRangeDOPMessage pdop = (NovatelPseudoRangeDOPMessage)objMsg;
                                        if (pdop.TrackedGPSSatellites < 4)
                                        {
                                            m_bContinousTracking = false;
                                            m_PointOccupyStartTime.Reset();
                                            EstimatedPositionAccuracy = double.NaN;
                                            if (m_eLoggingState == GNSSObservationLoggingState.Kinematic)
                                            {
                                                m_eLoggingState = GNSSObservationLoggingState.Unknown;
                                            }
                                        }
                                        else
                                        {
                                            // Fix duration in milliseconds, from the first static
                                            // observation to this message's time.
                                            uint ulFixDuration = m_PointOccupyStartTime.TimeSpan(pdop.MsgHdr.MsgTime);
                                            // For dual-frequency antennas, the estimate stays at
                                            // code level until m_ulMinTimePhase (8000 ms after
                                            // SetInitialValues) and then switches to phase
                                            // accuracy.
                                            if (this.IsAntennaDualFrequency())
                                            {
                                                if (ulFixDuration < m_ulMinTimePhase)
                                                {
                                                    EstimatedPositionAccuracy = double.IsNaN(m_dPosAccuracy) || (m_dPosAccuracy < m_dPosAccuracyCode) ? m_dPosAccuracy : m_dPosAccuracyCode;
                                                }
                                                else
                                                {
                                                    m_bContinousTracking = true;
                                                    EstimatedPositionAccuracy = m_dPosAccuracyPhase;
                                                }
                                            }
                                            else if (ulFixDuration >= (m_ulMinTimePhase - 5000))
                                            {
                                                // Single-frequency phase level is reached 5 s before
                                                // m_ulMinTimePhase: 600000 - 5000 = 595000 ms with
                                                // the default thresholds, or 175000 ms for
                                                // ISirfStarDevice.
                                                m_bContinousTracking = true;
                                                EstimatedPositionAccuracy = m_dPosAccuracyPhase;
                                            }
                                            else if (ulFixDuration <= m_ulMinTimeCode)
                                            {
                                                // During the first m_ulMinTimeCode ms, the estimate
                                                // is held at code level.
                                                EstimatedPositionAccuracy = double.IsNaN(m_dPosAccuracy) || (m_dPosAccuracy < m_dPosAccuracyCode) ? m_dPosAccuracy : m_dPosAccuracyCode;
                                            }
                                            else
                                            {
                                                if (!double.IsNaN(m_dPosAccuracy))
                                                {
                                                    // This branch is reached only for non-dual antennas,
                                                    // so s is 0.5 here. For example, HDOP 1.2 after 3
                                                    // whole minutes gives 0.5*1.2/sqrt(4) = 0.3 m,
                                                    // capped at the device accuracy. The estimate is
                                                    // only ever lowered, and it is never set while the
                                                    // current estimate is NaN.
                                                    int nMinutes = (int)(ulFixDuration / 60000.0);
                                                    double s = (IsAntennaDualFrequency()) ? 0.3 : 0.5;
                                                    double dEstimatedPosAccuracy = s * pdop.dop.fHDOP / Math.Sqrt(nMinutes + 1.0);

                                                    if (dEstimatedPosAccuracy > m_dPosAccuracy)
                                                    {
                                                        dEstimatedPosAccuracy = m_dPosAccuracy;
                                                    }

                                                    if (dEstimatedPosAccuracy < m_dEstimatedPosAccuracy)
                                                    {
                                                        EstimatedPositionAccuracy = dEstimatedPosAccuracy;
                                                    }
                                                }
                                                else
                                                {
                                                    // Unlike the other paths, break leaves the switch,
                                                    // so this DOP message continues to conversion and
                                                    // storage below.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // In every other case DOP messages are not stored.
                                    return;
                                }
                            // Observations are stored only after a point occupation has set the
                            // state to Static or Kinematic.
                            case MessageType.Observation:
                                {
                                    // only observation is not enough for determine sample rate 
                                    if (m_eLoggingState == GNSSObservationLoggingState.Unknown)
                                    {
                                        return;
                                    }
                                    break;
                                }
                            // These navigation data types are always stored; every type not listed
                            // here is dropped.
                            case MessageType.GPSEphemeris:
                            case MessageType.IonoUtc:
                            case MessageType.GlonassAlmanac:
                            case MessageType.GlonassEphemeris:
                                break;
                            default:
                                return;
                        }

                        if (novatelMsg.MsgHdr.byTimeStatus == 20)
                        {
                            // time not valid
                            return;
                        }

                        AlrinorMdbRecord rec = null;
                        // A message that cannot be converted is dropped without logging.
                        if (!NovatelBinaryMsgFormat.ConvertTo(novatelMsg, out rec))
                        {
                            return;
                        }

                        if (rec is AlrinorMdbObservationRecord)
                        {
                            AlrinorMdbObservationRecord obsRec = rec as AlrinorMdbObservationRecord;

                            // Updated before the throttle, so interval end records use the latest
                            // observation even when that observation is not stored.
                            m_LastReceivedObsTime = obsRec.ObsTime;

                            if (m_bStoreIntervalRecord)
                            {
                                // The pending interval start is written ahead of the observation
                                // it is timed by.
                                StoreIntervalRecord(true, obsRec.ObsTime);
                                m_bStoreIntervalRecord = false;
                            }

                            if (m_eLoggingState == GNSSObservationLoggingState.Static)
                            {
                                if (!m_PointOccupyStartTime.IsValid())
                                {
                                    // The first stored static observation marks the occupation
                                    // start that the DOP branch measures from.
                                    m_PointOccupyStartTime = obsRec.ObsTime;
                                }
                            }
                            else if (m_eLoggingState == GNSSObservationLoggingState.Kinematic)
                            {
                                // For example, at a rate of 5.0, an observation less than 5000 ms
                                // after the last stored one is dropped.
                                if (m_dLoggingRateKinematic > 1.0 && m_LastStoredObsTime.TimeSpan(obsRec.ObsTime) < m_dLoggingRateKinematic * 1000)
                                {
                                    return;
                                }
                            }

                            if (m_eLoggingState == GNSSObservationLoggingState.Static)
                            {
                                // Bit 0x1 marks observations recorded during a static occupation.
                                obsRec.unDataAvailFlag |= 0x1;
                            }

                            m_LastStoredObsTime = obsRec.ObsTime;
                        }

                        m_DataStorage.Store(rec);
                        m_DataStorage.Flush();
                    }
                    else
                    {
                        // Reached for objects that are not NovatelMessage, including streams once
                        // the binary path has handled them.
                        log.Info("Invalid Binary Message received!");
                    }
                }


            }
			catch (System.Exception e)
			{
				log.Debug("Exception: StackTrace: " + e.StackTrace + " Message: " + e.Message);
			}
		}


		/// <summary>
		/// Only cached here; the cached value feeds the estimate at later messages and calls.
		/// </summary>
		private void OnPositionAccuracyChanged(double dPosAccuracy)
		{
			m_dPosAccuracy = dPosAccuracy;
		}


		private void OnGNSSDeviceConnected()
		{
			// Thresholds are recomputed on every connect, because the antenna or device kind may
			// differ.
			SetInitialValuesForEstimatedPositionAccuracy();

			if (m_DataLoggingSystem == null)
			{
				EstimatedPositionAccuracy = double.NaN;
			}
			else 
			{
				if (m_GNSSDevice is ISirfStarDevice)
				{
					// estimated position accuracy is not available on sirf
					EstimatedPositionAccuracy = double.NaN;
				}
				else
				{
					EstimatedPositionAccuracy = double.IsNaN(m_dPosAccuracy) || (m_dPosAccuracy < m_dPosAccuracyCode) ? m_dPosAccuracy : m_dPosAccuracyCode;
				}
			}
		}

		private void OnGNSSDeviceDisconnected()
		{
			EstimatedPositionAccuracy = double.NaN;
		}

		/// <summary>
		/// Restarting writes a fresh setup block with the new antenna record. Because StopLogging
		/// runs first, a static occupation in progress is aborted, and observations stay unstored
		/// until the next StartPointOccupation.
		/// </summary>
		private void OnRoverAntennaChanged()
		{
			try 
			{
				if (IsLogging())
				{
					StopLogging();
					StartLogging();
				}
			}
			catch (System.Exception e)
			{
				log.Debug("Exception: StackTrace: " + e.StackTrace + " Message: " + e.Message);
			}
		}

		bool IsAntennaDualFrequency()
		{
			bool bResult = false;
			try
			{
				// Both L12 bits must be set. Any exception, such as a missing device or antenna,
				// yields false.
				bResult = (m_GNSSDevice.RoverAntenna.Type & GNSSAntennaType.L12) == GNSSAntennaType.L12;
			}
			catch {}
			return bResult;
		}

		/// <summary>
		/// With no device, the current thresholds are left unchanged. The dual-frequency check
		/// comes first, so a dual-frequency ISirfStarDevice gets the dual values.
		/// </summary>
		private void SetInitialValuesForEstimatedPositionAccuracy()
		{
			if (m_GNSSDevice != null)
			{
				if (IsAntennaDualFrequency())
				{
					// double frequency
					m_ulMinTimeCode = 5*1000;
					m_ulMinTimePhase = 8*1000;
					m_dPosAccuracyCode = 0.3;
					m_dPosAccuracyPhase = 0.03;
				}
				else if (m_GNSSDevice is ISirfStarDevice)
				{
					// sirf has no meaningfull EstimatedPositionAccuracy 
					m_ulMinTimeCode = 3*60*1000;
					m_ulMinTimePhase = 3*60*1000;
					m_dPosAccuracyCode = 1.5;
					m_dPosAccuracyPhase = 1.5;
				}
				else
				{
					// single frequency
					m_ulMinTimeCode = 5*1000;
					m_ulMinTimePhase = 10*60*1000;
					m_dPosAccuracyCode = 0.5;
					m_dPosAccuracyPhase = 0.05;
				}
			}
		}
		
		
		/// <summary>
		/// Combines the caller's request with the device's state, so a device that stopped on its
		/// own reads as not logging.
		/// </summary>
		public bool IsLogging()
		{
			bool bIsLogging = m_bLoggingStarted;
			if (m_DataLoggingSystem != null)
			{
				// if device was disconnected, the logging may have been stopped
				if (m_DataLoggingSystem.IsLogging() == false)
				{
					bIsLogging = false;
				}
			}
			return bIsLogging;
		}
		
		/// <summary>
		/// A session marked started whose device stopped is first closed through StopLogging.
		/// Storage is opened and handlers subscribed only when the device is not already logging. A
		/// repeat call while logging still raises OnLoggingStarted and resets the state to Unknown.
		/// </summary>
		public void StartLogging()
		{
			try 
			{
				if (m_bLoggingStarted && !IsLogging())
				{
					StopLogging();
				}
				m_bStoreIntervalRecord = false;
				if (m_DataLoggingSystem != null)
				{
					IGNSSPositioningSystem posSystem = m_GNSSDevice as IGNSSPositioningSystem;
					// The estimate starts at the code threshold, or NaN without a solution or on
					// ISirfStarDevice.
					EstimatedPositionAccuracy = (posSystem.PositionType == GNSSSolutionType.NoSolution || m_GNSSDevice is ISirfStarDevice) ? double.NaN : m_dPosAccuracyCode;

					if (!IsLogging())
					{
						OpenStorage();
						SetupStorage();
						((IGNSSDataLoggingSystemEvents)m_DataLoggingSystem).OnNewBinaryMessage += m_evhOnNewBinaryMessage;
						(posSystem as IGNSSPositioningSystemEvents).OnPositionAccuracyChanged += m_evhOnPositionAccuracyChanged; 

						// The handlers are subscribed before the device starts, so messages from
						// the start onward reach them.
						m_DataLoggingSystem.StartLogging();
					}
				}
				m_bLoggingStarted = true;
				m_eLoggingState = GNSSObservationLoggingState.Unknown;
				if (m_OnLoggingStarted != null)
				{
					m_OnLoggingStarted();
				}
			}
			catch (System.Exception e)
			{
				log.Debug("Exception: StackTrace: " + e.StackTrace + " Message: " + e.Message);
				throw e;
			}
		}
		
		/// <summary>
		/// A static occupation is aborted first, while storage is still open, so its canceled-point
		/// and interval-end records are written. The handlers are then removed, the device stopped,
		/// storage closed and the event raised. The field resets at the end run even if logging was
		/// never started.
		/// </summary>
		public void StopLogging()
		{
			try 
			{
				if (m_bLoggingStarted)
				{
					if(m_eLoggingState == GNSSObservationLoggingState.Static)
					{
						AbortPointOccupation();
					}

					if (m_DataLoggingSystem != null)
					{
						((IGNSSDataLoggingSystemEvents)m_DataLoggingSystem).OnNewBinaryMessage -= m_evhOnNewBinaryMessage;
						IGNSSPositioningSystemEvents posSystem = m_GNSSDevice as IGNSSPositioningSystemEvents;
						if (posSystem != null)
						{
							posSystem.OnPositionAccuracyChanged -= m_evhOnPositionAccuracyChanged;
						}
						if (m_DataLoggingSystem.IsLogging())
						{
							m_DataLoggingSystem.StopLogging();
						}
						CloseStorage();
					}
					if (m_OnLoggingStopped != null)
					{
						m_OnLoggingStopped();
					}
				}
				m_bLoggingStarted = false;
				m_bContinousTracking = false;
				m_bStoreIntervalRecord = false;
				// The backing field is written directly, so no change event is raised and the
				// device is not updated.
				m_dEstimatedPosAccuracy = double.NaN;
				SetInitialValuesForEstimatedPositionAccuracy();
				m_eLoggingState = GNSSObservationLoggingState.Unknown;
			}
			catch (System.Exception e)
			{
				log.Debug("Exception: StackTrace: " + e.StackTrace + " Message: " + e.Message);
				throw e;
			}
		}


		/// <summary>
		/// Starts logging if needed, closes any open interval, queues a new interval start for the
		/// next observation, and enters Static. The format check runs after StartLogging, so when
		/// it throws, logging keeps running.
		/// </summary>
		public void StartPointOccupation()
		{
			try
			{
				log.Debug("Point Occupation started");
				if (!IsLogging())
				{
					StartLogging();
				}
				if ((CurrentLoggingFormat & GNSSLoggingFormat.AlrinorMeasurementDatabase) != GNSSLoggingFormat.AlrinorMeasurementDatabase)
                {
                    throw new System.Exception("Supported for the Alrinor measurement database format only");
                }

                if (m_bIntervalStarted)
                {
                    StoreIntervalRecord(false, m_LastReceivedObsTime);
                }

                m_bStoreIntervalRecord = true;
				m_eLoggingState = GNSSObservationLoggingState.Static;
				if (m_OnPointOccupationStarted != null)
				{
					m_OnPointOccupationStarted();
				}
				((IGNSSPositioningSystem)m_GNSSDevice).StartPointOccupation();
			}
			catch (System.Exception e)
			{
				log.Debug("Exception: StackTrace: " + e.StackTrace + " Message: " + e.Message);
				throw e;
			}
		}

		/// <summary>
		/// Writes a canceled-point record and an interval end, queues a new interval start, and
		/// returns to Unknown. Observations stop being stored until the next StartPointOccupation.
		/// The end record is written even when no interval is open.
		/// </summary>
		public void AbortPointOccupation()
		{
			try
			{
				if ((CurrentLoggingFormat & GNSSLoggingFormat.AlrinorMeasurementDatabase) != GNSSLoggingFormat.AlrinorMeasurementDatabase)
				{
					throw new System.Exception("Supported for the Alrinor measurement database format only");
				}

                if (m_DataStorage != null)
                {
                    // store point canceled record
                    AlrinorMdbCanceledPointRecord objCanceledPoint = new AlrinorMdbCanceledPointRecord();
                    m_DataStorage.Store(objCanceledPoint);
                    m_DataStorage.Flush();
                    StoreIntervalRecord(false, m_LastReceivedObsTime);
                }
                m_bStoreIntervalRecord = true;
				m_PointOccupyStartTime.Reset();
				m_eLoggingState = GNSSObservationLoggingState.Unknown;
				if (m_OnPointOccupationAborted != null)
				{
					m_OnPointOccupationAborted();
				}
				((IGNSSPositioningSystem)m_GNSSDevice).AbortPointOccupation();
			}
			catch (System.Exception e)
			{
				log.Debug("Exception: StackTrace: " + e.StackTrace + " Message: " + e.Message);
				throw e;
			}
		}

		/// <summary>
		/// Builds one point record from the device's final position and observation.
		/// unPointContentFlag collects bits for each section present: 1|2|4 for the base data, 16
		/// for position, 32 for quality, 128 for DOP and 0x1100 for satellites. With every section
		/// present this gives 0x11B7.
		/// </summary>
		public void StopPointOccupation(uint ulPointNum, string strPointID, out IGNSSPosition Pos, out IGNSSObservation Obs)
		{
			try
			{
				Pos = null;
				Obs = null;

				if ((CurrentLoggingFormat & GNSSLoggingFormat.AlrinorMeasurementDatabase) != GNSSLoggingFormat.AlrinorMeasurementDatabase)
				{
					throw new System.Exception("Supported for the Alrinor measurement database format only");
				}
					
				((IGNSSPositioningSystem)m_GNSSDevice).StopPointOccupation(out Pos, out Obs);
		
				AlrinorMdbPointRecord rec = new AlrinorMdbPointRecord();
				rec.ulOccupationTime = Obs.ObsTimeStatic;
				GNSSTime.Convert(Obs.ObsStartTime, ref rec.ObsStartTime);
				rec.unPointContentFlag = 1;
				rec.ulPntNum = ulPointNum;
				rec.strPntId = strPointID;
				rec.unPointContentFlag |= 2;
				rec.fAntennaHeight = (m_GNSSDevice == null) ? 0.0f : ((float)((IGNSSPositioningSystem)m_GNSSDevice).AntennaHeight);
				rec.unPointContentFlag |= 4;
				rec.unConfidenceIndicator = 0;

				///////////////////////////////////////
				// position and position quality

				double dLat = Pos.Latitude;
				double dLon = Pos.Longitude;
				double dHeight = Pos.Height;
				// The position section is written if any component is a number; NaN components
				// keep the record's defaults.
				if (!double.IsNaN(dLat) || !double.IsNaN(dLon) || !double.IsNaN(dHeight))
				{
					if (!double.IsNaN(dLat)) 
					{
						rec.dLat = dLat;
					}
					if (!double.IsNaN(dLon))
					{
						rec.dLon = dLon;
					}
					if (!double.IsNaN(dHeight))
					{
						rec.dHeight = dHeight;
					}
					GNSSSolutionType type = Pos.Type;
					// The class is 40 for no solution or navigated and 35 otherwise. The subclass
					// is 1, 2 or 3 for real-time code, float and fixed solutions, and 0 otherwise.
					rec.byCoordClass = (type==GNSSSolutionType.NoSolution || type==GNSSSolutionType.Navigated) ? (byte)40 : (byte)35;
					switch (type)
					{
						case GNSSSolutionType.RealTimeCode:
							rec.byCoordSubClass = 1;
							break;
						case GNSSSolutionType.RealTimePhaseFloat:
							rec.byCoordSubClass = 2;
							break;
						case GNSSSolutionType.RealTimePhaseFixed:
							rec.byCoordSubClass = 3;
							break;
						default:
							rec.byCoordSubClass = 0;
							break;
					}
					rec.unPointContentFlag |= 16;
				}

				IGNSSPositionQuality posQual = Pos as IGNSSPositionQuality;
				double dStdDevHeight = posQual.StdDevHeight;
				double dStdDevLatitude = posQual.StdDevLatitude;
				double dStdDevLongitude = posQual.StdDevLongitude;
				// Each available standard deviation is squared into arrQ at index 0, 3 or 5, with
				// validity bits 1, 2 and 4; for example, 0.02 m becomes 0.0004.
				if (!double.IsNaN(dStdDevLatitude) || !double.IsNaN(dStdDevLongitude) || !double.IsNaN(dStdDevHeight))
				{
					rec.fM0 = 1.0f;
					rec.byQxxValidityFlag = 0x0;
					rec.unPointContentFlag |= 32;
					if (!double.IsNaN(dStdDevLatitude))
					{
						rec.arrQ[0] = (float)(dStdDevLatitude*dStdDevLatitude);
						rec.byQxxValidityFlag	|= 1;
					}
					if (!double.IsNaN(dStdDevLongitude))
					{
						rec.arrQ[3] = (float)(dStdDevLongitude*dStdDevLongitude);
						rec.byQxxValidityFlag	|= 2;
					}
					if (!double.IsNaN(dStdDevHeight))
					{
						rec.arrQ[5] = (float)(dStdDevHeight*dStdDevHeight);
						rec.byQxxValidityFlag |= 4;
					}

				}
				///////////////////////////////////////
				// DOP values
				IGNSSPositionDOP posDop = Pos as IGNSSPositionDOP;
				double dHDOP = posDop.HDOP;
				double dVDOP = posDop.VDOP;  
				double dTDOP = posDop.TDOP;  
				if (!double.IsNaN(dHDOP) || !double.IsNaN(dVDOP) || !double.IsNaN(dTDOP))
				{
					rec.byDOPValidityFlag = 0x0;
					rec.unPointContentFlag |= 128;
					if (!double.IsNaN(dHDOP))
					{
						// Each DOP is stored times ten and truncated; for example, HDOP 1.37
						// becomes 13.
						rec.unHDOP = (ushort)(10.0*posDop.HDOP);
						rec.byDOPValidityFlag |= 1;
					}
					if (!double.IsNaN(dVDOP))
					{
						rec.unVDOP = (ushort)(10.0*posDop.VDOP);
						rec.byDOPValidityFlag |= 2;
					}
					if (!double.IsNaN(dTDOP))
					{
						rec.unTDOP = (ushort)(10.0*posDop.TDOP);
						rec.byDOPValidityFlag |= 4;
					}
				}

				///////////////////////////////////////
				// Satellite infos
				rec.byGNSSContentFlag = 0x0;

				long lNumUsedSats = Obs.NumUsedSatellites;
				long lNumVisibleSats = Obs.NumVisibleSatellites;
				// The satellite counts are unpacked by byte: bits 24–31 hold the total, 16–23 GPS
				// and 8–15 Glonass. For example, 0x0C080400 gives 12 in total, 8 GPS and 4
				// Glonass. The available counts per system are set to 0.
				rec.byNumUsedSats = (byte)((lNumUsedSats & 0xff000000)>>24);
				rec.byNumAvailableSats = (byte)((lNumVisibleSats & 0xff000000)>>24);
				rec.unPointContentFlag |= 0x1100;

				if ((Obs.System & GNSSSystemFlag.GPS) == GNSSSystemFlag.GPS)
				{
					rec.byNumAvailableGPSSats = 0;
					rec.byNumUsedGPSSats = (byte)((lNumUsedSats & 0xff0000)>>16);
					rec.byGNSSContentFlag |= 1;
				}
				if ((Obs.System & GNSSSystemFlag.Glonass) == GNSSSystemFlag.Glonass)
				{
					rec.byNumAvailableGlonassSats = 0;
					rec.byNumUsedGlonassSats = (byte)((lNumUsedSats & 0x0000ff00)>>8);
					rec.byGNSSContentFlag |= 2;
				}

				// The point record is followed by the interval end, which still carries the STATIC
				// flag.
				if (m_DataStorage != null)
				{
					m_DataStorage.Store(rec);
					m_DataStorage.Flush();
					StoreIntervalRecord(false, m_LastReceivedObsTime);
				}
				
				// After the occupation the estimate returns to code level, unless continuous
				// tracking reached phase accuracy.
				if (!m_bContinousTracking)
				{
					if (m_GNSSDevice is ISirfStarDevice)
					{
						// estimated position accuracy is not available
						EstimatedPositionAccuracy = double.NaN;
					}
					else
					{
						EstimatedPositionAccuracy = double.IsNaN(m_dPosAccuracy) || (m_dPosAccuracy < m_dPosAccuracyCode) ? m_dPosAccuracy : m_dPosAccuracyCode;
					}
				}
				m_bStoreIntervalRecord = true;
				m_PointOccupyStartTime.Reset();
				// From here on observations are stored at the kinematic rate, in the interval that
				// opens at the next observation.
				m_eLoggingState = GNSSObservationLoggingState.Kinematic;

				if (m_OnPointOccupationStopped != null)
				{
					m_OnPointOccupationStopped();
				}

			}
			catch (System.Exception e)
			{
				log.Debug("Exception: StackTrace: " + e.StackTrace + " Message: " + e.Message);
				throw e;
			}
		}

		#region IGNSSJobInfo Members

		/// <summary>
		/// Implemented explicitly, so Name is reachable only through IGNSSJobInfo, while
		/// Description and Creator are public members.
		/// </summary>
		string IGNSSJobInfo.Name
		{
			get
			{
				return m_strJobName;
			}
			set
			{
				m_strJobName = value;
			}
		}

		public string Description
		{
			get
			{
				return m_strJobDescription;
			}
			set
			{
				m_strJobDescription = value;
			}
		}

		public string Creator
		{
			get
			{
				return m_strJobCreator;
			}
			set
			{
				m_strJobCreator = value;
			}
		}

		#endregion

	}
}
