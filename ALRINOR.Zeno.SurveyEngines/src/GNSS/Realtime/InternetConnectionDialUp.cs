using System;
using System.Threading;
using ALRINOR.Zeno.Connections.Ras;
using ALRINOR.Zeno.Connections.Bluetooth;

namespace ALRINOR.Zeno.GNSS.Realtime
{
	/// <summary>
	/// Summary description for InternetConnectionDialUp.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlType(TypeName="InternetConnectionDialUp", Namespace="ALRINOR.Devices.GNSS.Realtime")]
	internal class InternetConnectionDialUp : InternetConnection
	{	
		/// <summary>
		/// Logging is static and not part of the serialized settings.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		/// <summary>
		/// Bluetooth reference
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		private BluetoothDevice m_btDevice = null;
		/// <summary>
		/// Flag to keep track of the connection establishment
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		private bool m_bInternetConnEstablished = false;
		/// <summary>
		/// RasConnection instance
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		private RasConnection m_rasConnection = null;
		/// <summary>
		/// DialUP connection attributes.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="AccessPoint")]
		private DialUpStation m_AccessPoint = null;

		public InternetConnectionDialUp()
		{
			// The type tag identifies this object as a dial-up connection for code that reads the
			// connection type.
			m_eConnectionType = ALRINOR.Zeno.Devices.InternetConnectionType.DIALUP_INTERNET_CONNECTION;
		}

		/// <summary>
		/// Hangs up a RAS link still held when the object is collected, since callers may never
		/// call Disconnect.
		/// </summary>
		~InternetConnectionDialUp()
		{
			if(m_rasConnection != null)
			{
				m_rasConnection.HangUp();
			}
		}
		/// <summary>
		/// Dialup access point property
		/// </summary>
		public DialUpStation AccessPoint
		{
			get{ return m_AccessPoint; }
			set{ m_AccessPoint = value; }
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
				// Open Bluetooth device : dun on the phone is opened, via bluetooth communication
				// Create a ras entry on the pocket pc with the dun number in bluetooth phone.
				// Then do a ras dial to connect to the service provider.
				// If the dial is not established within a specified time limit create a thread and start it.
				// If the thread does not return within specified time abort it and use suitable timeout.
				// 
				/////////////////////////////////////////////////////////////////////////////////////////////////

				System.Threading.ThreadStart thrdStart = null;
				
				/////////////////////////////////////////////////////////////////////////////
				// Open Bluetooth device and check for active connection to the dialup server
				/////////////////////////////////////////////////////////////////////////////
				ActivateBluetoothDevice();
				// A device that did not activate ends the attempt; the finally block still raises
				// the event with false and disconnects.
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
					// An open RAS link is reused as it is, with no dial modifier, entry or dial.
					return;
				}

				// Since the TCP/IP connection is a circuit switched connection
				// extra line settings needs to be done.
				if(m_AccessPoint.Protocol == ALRINOR.Zeno.Devices.DialUpProtocol.V110)
				{
					//V.110 mode
					RasClient.SetDialModifier("+CBST=71,0,1");
				}
				// Analogue sets no dial modifier on this path, unlike the internal modem path,
				// which sends a bearer command for it as well. m_AccessPoint must be set before
				// activation.
				if(m_AccessPoint.Protocol == ALRINOR.Zeno.Devices.DialUpProtocol.V120)
				{
					//X.75 (V.120) mode
					RasClient.SetDialModifier("+CBST=39,0,1");
				}
				// Pause after setting the dial modifier, before the device lookup.
				System.Threading.Thread.Sleep(500);
				// Create RAS Entry For the bluetooth phone
				RasDeviceInfo devBTModem = RasClient.GetDevice(m_btDevice.DeviceInfo);
				// The network location wizard is turned off before the entry is written.
				SetNetworkLocationWizardOff();
				// The entry name includes the phone's address, so each phone gets its own dial-up
				// entry.
				string strRasEntryName = "DialUp_" + m_btDevice.Address.ToString().ToUpper();
				// Delete this RAS entry if already exisiting
                DeleteRASEntry(ref strRasEntryName);
				// Create new RAS entry
				RasEntry rasEntry = new RasEntry(strRasEntryName, m_AccessPoint.PhoneNumber, 
												 devBTModem.DeviceType, devBTModem.DeviceName);
				// The entry is written before the connection is requested, because GetConnection
				// looks it up by the same name.
				RasClient.SetEntry(rasEntry);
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
				// dynamically created thread to dial.
				////////////////////////////////////////////////////////////////
				if(m_rasConnection.IsConnected() == false)
				{
					// Dynamic threading to overcome the timout issue of the dial up method
					m_nDialTimeout = 90000;	// 1 minute 30 seconds
					// Call dial in a seperate thread
					thrdStart = new ThreadStart(Dial);
					// Create a timer call back function for the time interval specified
					TimerCallback callback = new TimerCallback(OnTimerTick);
					// Create a new timer object for the connection attepmt
					m_thrdTimer = new System.Threading.Timer(callback, null, m_nDialTimeout, m_nDialTimeout);
					// Set a flag that the ras connection has not been returned.
					m_bRasDialReturned = false;
					// Dial in a seperate thread
					m_thrdWorkerThread = new System.Threading.Thread(thrdStart);
					// This path sets m_nDialTimeout to 90000 ms before use, so the join, the timer
					// and later dials share that value.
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
				// The timer is disposed on every path so it cannot fire after the attempt has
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
					// The reused link still raises the device-connected event.
					RaiseEventOnRealtimeDeviceConnected(true);
					return;
				}

				// activate pcmcia gsm modem
				ActivateInternalGSMModem();
				if(m_bInternalGSMConnected == false)
				{
					m_bInternetConnEstablished = false;
					return;
				}

				// prepare entry	
				string strDialupMode = "";
				// A protocol with no case leaves the command empty, and the empty string is still
				// sent.
				switch(m_AccessPoint.Protocol)
				{
					case ALRINOR.Zeno.Devices.DialUpProtocol.Analogue:
						strDialupMode = "AT+CBST=0,0,1";
						break;
					case ALRINOR.Zeno.Devices.DialUpProtocol.V110:
						strDialupMode = "AT+CBST=71,0,1";
						break;
					case ALRINOR.Zeno.Devices.DialUpProtocol.V120:
						strDialupMode = "AT+CBST=39,0,1";
						break;
				}
				
				// Send the GSM Command to dial using lower special bitrates
				m_internalGSMConn.SendCommand(strDialupMode, 2000);
				// Pause after the bearer command, before the RAS device lookup.
				System.Threading.Thread.Sleep(1000);
				// get modemm info
				RasDeviceInfo devModem = RasClient.GetDevice(InternalGSMConnection.ModemName, c_strModemType);
			
				// Delete this RAS entry if already exisiting
				string strRasEntryName = "DialUp_InternalModem";
				// delete RAS entry
				DeleteRASEntry(ref strRasEntryName);
				// Turn off Network location wizard
				SetNetworkLocationWizardOff();

				// create new entry
				RasEntry rasEntry = new RasEntry(strRasEntryName, m_AccessPoint.PhoneNumber, devModem.DeviceType, devModem.DeviceName);
				RasClient.SetEntry(rasEntry);

				// close serial link
				m_internalGSMConn.CloseModemPort();
				// The serial port is closed so RAS can open the modem; a pause follows before the
				// connection is requested.
				System.Threading.Thread.Sleep(1000);

				if(m_rasConnection == null || (m_rasConnection != null && m_rasConnection.IsConnected() == false))
				{
					m_rasConnection = RasClient.GetConnection(strRasEntryName, UserID, Password, "");
				}
				if(m_rasConnection.IsConnected() == false)
				{
					// Sets the dial timeout to 90000 ms, the same value as the Bluetooth path.
					m_nDialTimeout = 90000;	// 1 minute 30 seconds
					// Call dial in a seperate thread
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
				log.Error("Exception: StackTrace: " + rasEx.StackTrace + " Message: " + rasEx.Message);
			}
			catch(Exception ex)
			{
				m_bInternetConnEstablished = false;
				log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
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
		/// Function to disconnect the activated connection
		/// </summary>
		public override void Disconnect()
		{
			try
			{
				// Each resource is released if present; any exception is logged and the fields are
				// still cleared in the finally block.
				if(m_rasConnection != null)
				{
					m_rasConnection.HangUp();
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
				log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
			}
			finally
			{
				m_rasConnection = null;
				m_btDevice = null;
				UnregisterEvents();
			}
		}

		#region Private methods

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
				// The CSD dial-up initialisation mode is used here; the APN class uses the GPRS
				// mode.
				m_internalGSMConn.InitializeModem(ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection.InitializationMode.InternetCSDDialup);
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
		/// Function to dial.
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
		/// Function called when timer ticks.
		/// </summary>
		/// <param name="objStateInfo">State Info</param>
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

		#endregion

		#region ICloneable Members

		// The memberwise clone method creates a new instance that is a copy of the current instance
		public object Clone()
		{
			// A shallow copy, so the clone shares the same DialUpStation and RAS connection
			// references.
			object clone = this.MemberwiseClone();
			// The RAS link stays owned by this instance, so the copy does not hang it up when
			// collected.
			GC.SuppressFinalize(clone);
			return clone;
		}

		#endregion
	}

	/// <summary>
	/// Dial up station.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlType(TypeName="DialUpStation", Namespace="ALRINOR.Devices.GNSS.Realtime")]
	internal class DialUpStation : ICloneable 
	{
		/// <summary>
		/// Name 
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="Name")]
		private string m_strName = null;
		/// <summary>
		/// User ID
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="UserID")]
		private string m_strUserId = null;
		/// <summary>
		/// Password
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="Password")]
		private string m_strPassword = null;
		/// <summary>
		/// Protocol
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="Protocol")]
		private ALRINOR.Zeno.Devices.DialUpProtocol m_eDialUpProtocol = ALRINOR.Zeno.Devices.DialUpProtocol.Analogue;
		/// <summary>
		/// Flag to keep track of sending the userid or password
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="SendUserId")]
		private bool m_bSendUserId = false;
		/// <summary>
		/// Phone Number to be dialled
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="PhoneNumber")]
		private string m_strPhoneNumber = null;
		/// <summary>
		/// Network data rate.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="DataRate")]
		private int m_nNetDataRate;
		/// <summary>
		/// Type of connection derived from source.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="ConnectionType")]
		private RealtimeSourceConnectionType m_eRtSourceConnectionType;
		/// <summary>
		/// ID 
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="ID")]
		private Guid m_ID = Guid.NewGuid();
		/// <summary>
		/// Modification Date
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="ModificationDate")]
		private DateTime m_dtModificationDate = DateTime.Now;

		/// <summary>
		/// A new station gets a fresh ID and the current time as its modification date;
		/// deserialization overwrites both from the stored elements.
		/// </summary>
		public DialUpStation()
		{
		}

		#region Properties

		/// <summary>
		/// Read only property to get service ID.
		/// </summary>
		public Guid ID
		{
			// No setter: the ID is set only by the field initializer or by deserialization, and it
			// is what Equals compares.
			get{ return m_ID; }
		}

		/// <summary>
		/// Property to get and set Name.
		/// </summary>
		public string Name
		{
			get{ return m_strName; }
			// Each setter updates the modification date, even when the value assigned is
			// unchanged.
			set{ m_strName = value; m_dtModificationDate = DateTime.Now; }
		}
		/// <summary>
		/// Prorperty to indicate whether User ID has to sent
		/// </summary>
		public bool SendUserID
		{
			get{ return m_bSendUserId; }
			set{ m_bSendUserId = value; m_dtModificationDate = DateTime.Now; }
		}

		/// <summary>
		/// Property to get and set Userid
		/// </summary>
		public string UserID
		{
			get{ return m_strUserId; }
			set
			{ 
				m_strUserId = value;
				m_dtModificationDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Property to get and set password
		/// </summary>
		public string Password
		{
			get{ return m_strPassword; }
			set
			{ 
				m_strPassword = value;
				m_dtModificationDate = DateTime.Now;
			}
		}
		
		/// <summary>
		/// Property to get and set PhoneNumber
		/// </summary>
		public string PhoneNumber
		{
			get{ return m_strPhoneNumber; }
			set
			{ 
				m_strPhoneNumber = value;
				m_dtModificationDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Property to get and set Protocol
		/// </summary>
		public ALRINOR.Zeno.Devices.DialUpProtocol Protocol
		{
			get { return m_eDialUpProtocol; }
			set 
			{ 
				m_eDialUpProtocol = value;
				m_dtModificationDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Property to get and set Connection Type
		/// </summary>
		public RealtimeSourceConnectionType ConnectionType
		{
			get { return m_eRtSourceConnectionType; }
			set 
			{ 
				m_eRtSourceConnectionType = value;
				m_dtModificationDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Property to get and set data rate
		/// </summary>
		public int DataRate
		{
			get { return m_nNetDataRate; }
			set 
			{ 
				m_nNetDataRate = value;
				m_dtModificationDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Read only property for modification date.
		/// </summary>
		public DateTime ModificationDate
		{
			get{ return m_dtModificationDate; }
		}


		#endregion
		
		public override string ToString()
		{
			// Returns the name as it is, which is null until a name is set.
			return Name;
		}

		#region IComparable Members

		public override bool Equals(object obj)
		{
			if( obj == null )
			{
				return false;
			}
			DialUpStation objectToCompare = obj as DialUpStation;
			if( objectToCompare == null )
			{
				return false;
			}

			// Identity is the ID alone, so two stations with the same ID are equal even if their
			// names or numbers differ.
			return (this.ID.CompareTo( objectToCompare.ID ) == 0);
		}

		public override int GetHashCode()
		{
			// Hashes the same ID that Equals compares, so equal stations always have the same hash
			// code.
			return m_ID.GetHashCode();
		}

		#endregion
	
		#region ICloneable Members

		public object Clone()
		{
			// A clone keeps the same ID, so it compares equal to the original.
			return this.MemberwiseClone();
		}

		#endregion
	
	}
}
