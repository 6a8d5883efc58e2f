using System;
using System.Threading;
using ALRINOR.Zeno.Connections.Ras;
using ALRINOR.Zeno.Connections.Bluetooth;

namespace ALRINOR.Zeno.GNSS.Realtime
{
	/// <summary>
	/// Summary description for InternetConnectionAPN.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlType(TypeName="InternetConnectionAPN", Namespace="ALRINOR.Devices.GNSS.Realtime")]
	internal class InternetConnectionAPN : InternetConnection, ICloneable
	{	
		/// <summary>
		/// Logging is static and not part of the serialized settings.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		/// <summary>
		/// GPRS Dialing string to connect to USA Service Provider.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		private const string c_strGPRSDialNumber = "*99***1#";
		/// <summary>
		/// CDMA Dialing String
		/// </summary>
		private const string c_strCdmaDialNumber = "#777";
		/// <summary>
		/// Bluetooth reference
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		private BluetoothDevice m_btDevice = null;
		/// <summary>
		/// Flag to keep track of the connection establishment
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		private bool m_bInternetConnEstablished;
		/// <summary>
		/// variable holding ras connection instance.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		private RasConnection m_rasConnection = null;
		/// <summary>
		/// GPRS Access Point Name
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="AccessPointName")]
		private string m_strAPN = null;
		/// <summary>
		/// PDP Context
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="PDPContext")]
		private RasPDPContext m_rasPdpContext = null;
		
		public InternetConnectionAPN()
		{
			// The type tag identifies this object as an access point connection for code that
			// reads the connection type.
			m_eConnectionType = ALRINOR.Zeno.Devices.InternetConnectionType.APN_GPRS_INTERNET_CONNECTION;
		}

		/// <summary>
		/// Hangs up a RAS link still held when the object is collected, since callers may never
		/// call Disconnect.
		/// </summary>
		~InternetConnectionAPN()
		{
			if(m_rasConnection != null)
			{
				m_rasConnection.HangUp();
			}
		}
		/// <summary>
		/// Property to get and set APN
		/// </summary>
		public string AccessPointName
		{
			get{ return m_strAPN;}
			set{ m_strAPN = value;}
		}

		/// <summary>
		/// Property to get and set PDPContext.
		/// </summary>
		public RasPDPContext PDPContext
		{
			get{ return m_rasPdpContext; }
			set{ m_rasPdpContext = value; }
		}
		
		/// <summary>
		/// Function to activate the internet connection via bluetooth module
		/// </summary>
		/// <param name="btConnection">Bluetooth Connection variable holding the device</param>
		public override void ActivateConnectionViaBluetooth(BluetoothConnection btConnection)
		{
			// Bluetooth device for internet connection
			m_btDevice = btConnection.Device;
			// Starts as true and is cleared by any failed step; the finally block reports this
			// value and calls Disconnect when it is false.
			m_bInternetConnEstablished = true;
			try
			{
				/////////////////////////////////////////////////////////////////////////////////////////////////
				// The following sequence of activites are done on a connection to an internet service provider
				// ActivateBluetoothDevice : dun on the phone is opened, via bluetooth communication
				// Create a ras entry on the pocket pc with the dun number in bluetooth phone.
				// Then do a ras dial to connect to the service provider.
				// If the dial is not established within a specified time limit ctreate a thread and start it.
				// If the thread does not return within specified time abort it and use suitable timeout.
				/////////////////////////////////////////////////////////////////////////////////////////////////

				string strRasEntryName = "", strDialNumber = "";
				System.Threading.ThreadStart thrdStart = null;
				/////////////////////////////////////////////////////////////////////////////
				// Open Bluetooth device and check for active connection to the dialup server
				/////////////////////////////////////////////////////////////////////////////
				ActivateBluetoothDevice();
				// A device that did not activate ends the attempt early, but the finally block
				// still raises the event with false and disconnects.
				if(m_bBtDeviceConnected == false)
				{
					m_bInternetConnEstablished = false;
					return;
				}
				//////////////////////////////////////////////////////////////////
				// If RAS connection is already active, then reuse the connection    
				//////////////////////////////////////////////////////////////////
				if(m_rasConnection != null && m_rasConnection.IsConnected() == true)
				{
					// An open RAS link is reused as it is, with no new entry and no dial; the
					// event is still raised with true.
					return;
				}
				/////////////////////////////////////////////////
				// The activation for CDMA and GPRS are different
				/////////////////////////////////////////////////
				if(this.DeviceType == RealtimeDeviceType.GSM)
				{
					// Create RAS PDP context object and get dial string
					m_rasPdpContext = new RasPDPContext(m_strAPN);
					// The entry name includes the phone's address, so each phone gets its own RAS
					// entry and a rerun replaces only that phone's entry.
					strRasEntryName = "Gprs_" + m_btDevice.Address.ToString().ToUpper();
					strDialNumber = m_rasPdpContext.GetDialingString();
				}
				else if(this.DeviceType == RealtimeDeviceType.CDMA)
				{
					// Delete the modifier if exists
					RasClient.DeleteDialModifier();
					// Pause after deleting the dial modifier, before the entry is built.
					System.Threading.Thread.Sleep(1000);
					// Set the CDMA connection name
					strRasEntryName = "Cdma_" + m_btDevice.Address.ToString().ToUpper();
					// Dialnumber is static for CDMA 
					strDialNumber = c_strCdmaDialNumber;
				}
				// Create Ras Entry For the bluetooth phone
				RasDeviceInfo devBTModem = RasClient.GetDevice(m_btDevice.DeviceInfo);
				// Delete this RAS entry if already exisiting
                DeleteRASEntry(ref strRasEntryName);
				// Turn off Network location wizard
				SetNetworkLocationWizardOff();
				// Create new RAS entry
				RasEntry rasEntry = new RasEntry(strRasEntryName, strDialNumber, devBTModem.DeviceType, devBTModem.DeviceName);
			    // The entry is written before the connection is requested, because GetConnection
			    // looks it up by the same name.
			    RasClient.SetEntry(rasEntry);
				// Short pause between writing the entry and opening the connection.
				System.Threading.Thread.Sleep(500);
				/////////////////////////
				// Create RAS Connection
				/////////////////////////
				if(( m_rasConnection == null)
                    || ( m_rasConnection != null && m_rasConnection.IsConnected() == false ))
				{
					// A new connection is requested only when there is none or the old one has
					// dropped.
					m_rasConnection = RasClient.GetConnection(strRasEntryName, UserID, Password, "");
				}

				////////////////////////////////////////////////////////////////
				//  Dial in a seperate thread, if the dial has not been succesfull
				//  within the time out abort the dialing process.
				////////////////////////////////////////////////////////////////
				if(m_rasConnection.IsConnected() == false)
				{
					// Dial
					thrdStart = new ThreadStart(Dial);
					// Create a timer call back function for the time interval specified
					TimerCallback callback = new TimerCallback(OnTimerTick);
					// Create a new timer object for the connection attepmt
					m_thrdTimer = new System.Threading.Timer(callback, null, m_nDialTimeout, m_nDialTimeout);
					// Set a flag that the ras connection has not been returned.
					m_bRasDialReturned = false;
					// Dial in a seperate thread
					m_thrdWorkerThread = new System.Threading.Thread(thrdStart);
					// Dial runs on a worker thread so this call returns after m_nDialTimeout even
					// if the dial blocks; the timer is a second path that ends the dial after the
					// same interval.
					m_thrdWorkerThread.Start();
					// Wait for the worker thread to join back within the given time out
					m_thrdWorkerThread.Join(m_nDialTimeout);
				}
				// If RAS Dial has not returned even after the timeout is reached.
				if(m_bRasDialReturned == false)
				{
					// Dial sets m_bRasDialReturned in its finally block, so false here means the
					// join timed out before Dial returned.
					m_bInternetConnEstablished = false;
				}
			}
			catch(RasException rasEx)
			{
				m_bInternetConnEstablished = false;
				// Write the error to log file, dont show a mesage box.
				log.Error("Exception: StackTrace: " + rasEx.StackTrace + " Message: " + rasEx.Message);
			}
			catch(Exception ex)
			{
				m_bInternetConnEstablished = false;
				// Write the error to log file, dont show a mesage box.
				log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
			}
			finally
			{
				// Raise the event
				RaiseEventOnConnectionEstablished(m_bInternetConnEstablished);
				// The timer is disposed here on every path so it cannot fire after the attempt has
				// ended.
				if(m_thrdTimer != null)
				{
					m_thrdTimer.Dispose();
				}
				m_thrdTimer = null;
				if(m_bInternetConnEstablished == false)
				{
					// Any failure releases the RAS link, the modem port and the Bluetooth device,
					// and unregisters events.
					this.Disconnect();
				}
			}
		}

		/// <summary>
		/// Function to activate the internet connection via Internal GSM Modem
		/// </summary>
		/// <param name="internalGsmConnection">Internal GSM Connection object</param>
		public override void ActivateConnectionViaInternalModem(InternalGSMConnection internalGsmConnection)
		{
			// Same rule as the Bluetooth path: true until a step fails, then reported and cleaned
			// up in the finally block.
			m_bInternetConnEstablished = true;
			m_internalGSMConn = internalGsmConnection;

			try
			{
				// same connection... just exit without error
				if(m_rasConnection != null && m_rasConnection.IsConnected() == true)
				{
					// The reused link still raises the device-connected event, which the Bluetooth
					// path does not do.
					RaiseEventOnRealtimeDeviceConnected(true);
					return;
				}

				// activate pcmcia gsm modem
				ActivateInternalGSMModem();
                if (m_bInternalGSMConnected == false)
				{
					m_bInternetConnEstablished = false;
					return;
				}

				// prepare entry
				string strRasEntryName = "", strDialNumber = "";
				// Any device type other than CDMA takes the GSM branch.
				switch (this.DeviceType)
				{
                    case RealtimeDeviceType.CDMA:
                        strRasEntryName = "CDMA_Gprs_InternalModem";
                        strDialNumber = c_strCdmaDialNumber;
						break;

					case RealtimeDeviceType.GSM:
					default:
						m_rasPdpContext = new RasPDPContext(m_strAPN);
						string strPDPContext = m_rasPdpContext.GetDialModifierString();
						// The PDP context is sent to the modem over its own serial link before
						// that port is closed for RAS.
						m_internalGSMConn.SetPDPContext("AT" + strPDPContext);
						// Pause after the PDP context command, before the RAS device lookup.
						System.Threading.Thread.Sleep(1000);
                        strRasEntryName = "Gprs_InternalModem";
						strDialNumber = m_rasPdpContext.GetDialingString();
						break;
				}

				// The internal modem is found by its fixed modem name and type, not by a Bluetooth
				// device record.
				RasDeviceInfo devModem = RasClient.GetDevice(InternalGSMConnection.ModemName, c_strModemType);

				// Delete this RAS entry if already exisiting
                DeleteRASEntry(ref strRasEntryName);
				// Turn off Network location wizard
				SetNetworkLocationWizardOff();
				RasEntry rasEntry = new RasEntry(strRasEntryName, strDialNumber, devModem.DeviceType, devModem.DeviceName);
				RasClient.SetEntry(rasEntry);

				// close serial link
				m_internalGSMConn.CloseModemPort();
				System.Threading.Thread.Sleep(1000);

				if(( m_rasConnection == null)
                    || ( m_rasConnection != null && m_rasConnection.IsConnected() == false ))
				{
					m_rasConnection = RasClient.GetConnection(strRasEntryName, UserID, Password, "");
				}

				if(m_rasConnection.IsConnected() == false)
				{
					// Dial
					ThreadStart thrdStart = new ThreadStart(Dial);
					// Create a timer call back function for the time interval specified
					TimerCallback callback = new TimerCallback(OnTimerTick);
					// Create a new timer object for the connection attepmt
					m_thrdTimer = new System.Threading.Timer(callback, null, m_nDialTimeout, m_nDialTimeout);
					// Set a flag that the ras connection has not been returned.
					m_bRasDialReturned = false;
					// Dial in a seperate thread
					m_thrdWorkerThread = new System.Threading.Thread(thrdStart);
					m_thrdWorkerThread.Start();
					// Wait for the worker thread to join back within the given time out
					m_thrdWorkerThread.Join(m_nDialTimeout);
				}
				// If RAS Dial has not returned even after the timeout is reached.
				if(m_bRasDialReturned == false)
				{
					m_bInternetConnEstablished = false;
				}
			}
			catch(RasException rasEx)
			{
				m_bInternetConnEstablished = false;
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(log, rasEx);
			}
			catch(Exception ex)
			{
				m_bInternetConnEstablished = false;
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(log, ex);
			}
			finally
			{
				// Raise the event
				RaiseEventOnConnectionEstablished(m_bInternetConnEstablished);
				if(m_thrdTimer != null)
				{
					m_thrdTimer.Dispose();
				}
				m_thrdTimer = null;
				if(m_bInternetConnEstablished == false)
				{
					this.Disconnect();
				}
			}
		}

		/// <summary>
		/// Function to activate Bluetooth device
		/// </summary>
		/// <exception cref ="System.Exception">Bluetooth device is not found.</exception>
		private void ActivateBluetoothDevice()
		{
			// Reset first, so an exception leaves the flag false and the finally block reports
			// false.
			m_bBtDeviceConnected = false;
			try
			{
				if(m_btDevice != null)
				{
					m_bBtDeviceConnected = m_btDevice.ActivateDevice();
				} 
				else 
				{
					// With no device stored, an exception is thrown; the caller's catch turns it
					// into a failed connection.
					throw new Exception("Bluetooth device not found");
				}
			}
			catch(Exception)
			{
				throw;
			}
			finally
			{
				// The device-connected event is raised whether activation succeeded, failed or
				// threw.
				RaiseEventOnRealtimeDeviceConnected(m_bBtDeviceConnected);
			}
		}
		
		/// <summary>
		/// Function to activate the internal GSM modem
		/// </summary>
		/// <exception cref ="System.Exception">InternalGSM modem could be activated. Check the connections.</exception>
		private void ActivateInternalGSMModem()
		{
			m_bInternalGSMConnected = false;
			try
			{
				m_internalGSMConn.SwitchONModem();
                // Waits up to 20 seconds for the switch-on signal; the result is not checked, so
                // initialisation goes ahead after a timeout.
                m_internalGSMConn.WaitHandleSwitchModemONOFF.WaitOne(20000, false);
				// The GPRS initialisation mode is used here; the dial-up class uses the CSD mode.
				m_internalGSMConn.InitializeModem(ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection.InitializationMode.InternetGPRS);
				m_bInternalGSMConnected = true;
			}
			catch(Exception)
			{
				throw;
			}
			finally
			{
				RaiseEventOnRealtimeDeviceConnected(m_bInternalGSMConnected);
			}
		}

		/// <summary>
		/// Function to dial
		/// </summary>
		private void Dial()
		{
			try
			{
				if(m_rasConnection != null)
				{
					m_rasConnection.Dial();
				}
				
			}
			catch(Exception ex)
			{
				// A dial that throws still sets m_bRasDialReturned, so the failure is carried by
				// m_bInternetConnEstablished.
				m_bInternetConnEstablished = false;
				log.Error("Exception in RAS Dial: " + ex.Message);
			}
			finally
			{
				// Always set, so the caller can tell a finished dial from one still blocked at the
				// timeout.
				m_bRasDialReturned = true;
			}
		}


		/// <summary>
		/// Function called on timer tick.
		/// </summary>
		/// <param name="objStateInfo">State of the time</param>
		private void OnTimerTick(object objStateInfo)
		{
			// Runs on a timer thread; if the dial is still pending it aborts the worker and
			// disconnects. Exceptions here are dropped.
			try
			{
				// If ras connection has been returned then do nothing and dont stop the timer
				if(m_bRasDialReturned == false)
				{
					// Abort RAS thread
					if(m_thrdWorkerThread != null)
					{
						m_thrdWorkerThread.Abort();
					}
					this.Disconnect();
				}
			}
			catch
			{
			}
			finally
			{
				// The worker reference is always cleared, even when the dial had already returned.
				m_thrdWorkerThread = null;
			}
		}

		#region ICloneable Members

		// The memberwise clone method creates a new instance that is a copy of the current instance
		public object Clone()
		{
			// A shallow copy, so the clone shares the RAS connection and Bluetooth device
			// references with this instance.
			object clone = this.MemberwiseClone();
			// The RAS link stays owned by this instance, so the copy does not hang it up when
			// collected.
			GC.SuppressFinalize(clone);
			return clone;
		}

		#endregion

		/// <summary>
		/// Function to disconnect the activated connection
		/// </summary>
		public override void Disconnect()
		{
			// Each resource is released if present; any exception is logged and the fields are
			// still cleared in the finally block.
			try
			{
				if(m_rasConnection != null)
				{
					m_rasConnection.HangUp();
					log.Debug("Rasconnection hanged up");
					// The connection is disposed after hang-up and then set to null, so the next
					// activation requests a new one.
					m_rasConnection.Dispose();
				}
				if(m_internalGSMConn != null)
				{
					m_internalGSMConn.CloseModemPort();
				}
				if(m_btDevice != null)
				{
					m_btDevice.DeactivateDevice();
				}
			}
			catch(Exception ex)
			{
				ALRINOR.Zeno.GNSS.AppUtilities.LogError(log, ex);
			}
			finally
			{
				m_rasConnection = null;
				m_btDevice = null;
				UnregisterEvents();
			}
		}

	}
}
