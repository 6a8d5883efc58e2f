/*
 * A wizard page where the user enters or edits one dial-up reference station: its name, phone
 * number, protocol, optional user ID and password, and data rate. Each control's change handler
 * writes straight into the held DialUpStation, so the object is edited live, and the Station
 * setter loads an existing station into the controls. SetObjects reads the realtime profile's
 * device to learn the source and device connection types, which decide whether the user ID
 * controls and the data-rate list are shown. On Next, Deactivate validates the station, adds it to
 * the station manager if it is unknown, saves it and attaches it to the device's source
 * connection. The Wizard property then chooses the follow-on page by source connection type.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Devices;
using System.ComponentModel;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.Wizards.RTKCorrection;
using ALRINOR.Zeno.Wizards.Internet;
using System.Reflection;
using log4net;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.Wizards.DialUp 
{
	internal class DialUpStationDetailsWizardPage : Form, IWizardPage
	{
        /// <summary>
        /// Used by the catch blocks that pass exceptions to AppUtilities.LogError; most other catch
        /// blocks drop the exception silently.
        /// </summary>
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region Constants
		/// <summary>
		/// Display texts for the protocol list; GetProtocolListItem pairs each one with its
		/// DialUpProtocol value.
		/// </summary>
		private const String c_strAnalog  = "Analog";
		private const String c_strIsdn110 = "ISDN v.110";
		private const String c_strIsdn120 = "ISDN v.120";
		#endregion
		
		#region Data members
		/// <summary>
		/// Starts as a fresh station so the change handlers have a target before Station is set;
		/// the Station setter replaces it.
		/// </summary>
		private DialUpStation					    m_dialUpStation               = new DialUpStation();
		/// <summary>
		/// These defaults hold until SetObjects, the Station setter or the DeviceConnectionType
		/// setter overwrites them.
		/// </summary>
		private RealtimeSourceConnectionType		m_eSourceConnType             = RealtimeSourceConnectionType.GPSServer;
		private RealtimeDeviceConnectionType		m_eDeviceConnType             = RealtimeDeviceConnectionType.Internet;
		/// <summary>
		/// Device of the last IRealtimeProfile seen by SetObjects; while it is null, Deactivate
		/// saves the station but attaches it to no connection.
		/// </summary>
		private IRealtimeDevice						m_rtDevice;
        /// <summary>
        /// Kept from SetObjects and passed unchanged to the follow-on wizard built by the Wizard
        /// property.
        /// </summary>
        private object[]                            m_arrObjects;
		/// <summary>
		/// Held in a field so SetDataRate can detach and reattach this same delegate while it
		/// rebuilds the data-rate list.
		/// </summary>
		private EventHandler						m_evhDataRateSelIndexChanged;
		/// <summary>
		/// Name as it was when Station was set; null or empty marks a new station in the uniqueness
		/// check in Deactivate.
		/// </summary>
		private String								m_strNameBeforeEdit;
		#endregion // data members

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private PanelEx pnlPage;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.Label lblProtocol;
		private ALRINOR.Zeno.UIControls.TextBoxEx tbxStationName;
		private ALRINOR.Zeno.UIControls.TextBoxEx tbxNumber;
		private System.Windows.Forms.ComboBox cmbProtocol;
		private System.Windows.Forms.CheckBox chbSendUserId;
		private ALRINOR.Zeno.UIControls.TextBoxEx tbxPassword;
		private ALRINOR.Zeno.UIControls.TextBoxEx tbxUserId;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.Label lblUserId;
		private System.Windows.Forms.ComboBox cmbDataRate;
		private System.Windows.Forms.Label lblDataRate;
		private System.Windows.Forms.Label lblBps;
		#endregion
		/// <summary>
		/// Selecting index 0 moves the protocol combo off -1, so the handler wired in
		/// InitializeComponent fires, sets the new station to ANALOG and runs SetDataRate, which
		/// may hide the data-rate controls made visible just above.
		/// </summary>
		public DialUpStationDetailsWizardPage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            try
            {
                // DropDownList lets the user pick only listed entries, so the parsing in
                // cmbDataRate_SelectedIndexChanged sees either a listed rate or the Automatic
                // text.
                cmbDataRate.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
                lblDataRate.Visible = cmbDataRate.Visible = lblBps.Visible = true;

                lblProtocol.Visible = cmbProtocol.Visible = true;

                m_evhDataRateSelIndexChanged = new EventHandler(this.cmbDataRate_SelectedIndexChanged);
                this.cmbDataRate.SelectedIndexChanged += m_evhDataRateSelIndexChanged;

                cmbProtocol.Items.Add(this.GetProtocolListItem(DialUpProtocol.ANALOG));
                cmbProtocol.Items.Add(this.GetProtocolListItem(DialUpProtocol.ISDN_110));
                cmbProtocol.Items.Add(this.GetProtocolListItem(DialUpProtocol.ISDN_120));

                cmbProtocol.SelectedIndex = 0;
            }
            catch (Exception)
            {
                // Ignore any exception
            }
		}
		/// <summary>
		/// Every open mode other than New gets the edit title.
		/// </summary>
		public DialUpStationDetailsWizardPage(PageOpenMode enPageOpenMode) 
			: this() 
		{
            try
            {
            if (enPageOpenMode == PageOpenMode.New)
                {
				lblTitle.Text = ALRINOR.Zeno.SurveyEngines.Resource.NewStationDetails;
                }
                else
                {
                lblTitle.Text = ALRINOR.Zeno.SurveyEngines.Resource.EditStationDetails;
				}
            }
            catch (Exception)
            {
                // Ignore any exception
            }
		}
		public DialUpStation Station
		{
			get
			{
				return m_dialUpStation;
			}
			set
			{
                try
                {
				// The name is captured before the text box is filled, because filling
				// tbxStationName fires its TextChanged handler, which writes back into the
				// station.
				m_dialUpStation = value;
				m_strNameBeforeEdit	= m_dialUpStation.Name;

				this.tbxStationName.Text = m_dialUpStation.Name;
				this.tbxNumber.Text		 = m_dialUpStation.PhoneNumber;
				this.cmbProtocol.SelectedItem = this.GetProtocolListItem(m_dialUpStation.Protocol);
				
				this.m_eSourceConnType		  = m_dialUpStation.ConnectionType;

				this.chbSendUserId.Checked = m_dialUpStation.SendUserID;
				// Called directly because setting Checked fires chbSendUserId_CheckStateChanged
				// only when the value changes; the explicit call refreshes the controls in either
				// case.
				this.ModifySendUserIDControls();
                }
                catch(Exception e)
                {
                    // A null station makes the accesses above throw; the exception is logged and
                    // the controls keep whatever was already set.
                    AppUtilities.LogError(log, e);
                }
			}
		}
		/// <summary>
		/// Setting the device type rebuilds the data-rate list, since that list is shown only for
		/// GSM devices.
		/// </summary>
		public RealtimeDeviceConnectionType DeviceConnectionType
		{
			get
			{
				return this.m_eDeviceConnType;
			}
			set
			{
				this.m_eDeviceConnType = value;
				this.SetDataRate();
			}
		}

		/// <summary>
		/// Inverse of GetProtocolListItem: turns the item's BaseValue back into the enum.
		/// </summary>
		private DialUpProtocol GetProtocolEnumValue(EnumListItem protocolListItem)
		{
			return (DialUpProtocol)Enum.ToObject(typeof(DialUpProtocol), protocolListItem.BaseValue);
		}

		/// <summary>
		/// A protocol outside the three cases yields the default-constructed EnumListItem.
		/// </summary>
		private EnumListItem GetProtocolListItem(DialUpProtocol enDialUpProtocol)
		{
			int value = (int)enDialUpProtocol;
			EnumListItem enumListItem = new EnumListItem();
			switch(enDialUpProtocol)
			{
				case DialUpProtocol.ANALOG:
					enumListItem = new EnumListItem(value, c_strAnalog);
					break;
				case DialUpProtocol.ISDN_110:
					enumListItem = new EnumListItem(value, c_strIsdn110);
					break;
				case DialUpProtocol.ISDN_120:
					enumListItem = new EnumListItem(value, c_strIsdn120);
					break;
			}
			return enumListItem;
		}

		/// <summary>
		/// The Send user ID checkbox is offered only for GPS server sources. There, the ID and
		/// password fields follow the station's SendUserID flag and are filled from the station.
		/// For any other source, both fields are emptied and hidden.
		/// </summary>
		private void ModifySendUserIDControls()
		{
            try
            {
			bool connectionTypeIsGPSServer = (this.m_eSourceConnType == RealtimeSourceConnectionType.GPSServer) ? true : false;
            if (connectionTypeIsGPSServer)
            {
    			this.chbSendUserId.Visible = true;
	    		bool visible = (this.m_dialUpStation != null && this.m_dialUpStation.SendUserID) ? true : false;
		    	this.lblUserId.Visible		= visible;
			    this.tbxUserId.Visible		= visible;
			    this.lblPassword.Visible		= visible;
				this.tbxPassword.Visible		= visible;
				if(visible)
				{
					// Filling these boxes fires their TextChanged handlers, which write the same
					// values back into the station.
					this.tbxUserId.Text			= this.m_dialUpStation.UserID;
		    		this.tbxPassword.Text		= this.m_dialUpStation.Password;
				}
            }
            else
            {
                // Clearing the boxes fires tbxUserId_TextChanged and tbxPassword_TextChanged when
                // the text changes, so the station's UserID and Password are also blanked.
                this.tbxUserId.Text			= "";
                this.tbxPassword.Text		= "";
                chbSendUserId.Visible       = false;

                this.lblUserId.Visible		= false;
                this.lblPassword.Visible	= false;
                this.tbxUserId.Visible		= false;
                this.tbxPassword.Visible	= false;
            }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
		}

		/// <summary>
		/// Offers rates only for a GSM device with a GPS server source; the list depends on the
		/// protocol. For example, an ANALOG station with DataRate 14400 keeps 14400 selected, while
		/// a stored 38400 is not in the ANALOG list, so the combo shows Automatic and DataRate is
		/// reset to 0. The change handler is detached first so that rebinding DataSource and
		/// setting SelectedItem cannot write DataRate. The finally block reattaches it even on
		/// failure, so the combo keeps exactly one subscription.
		/// </summary>
		private void SetDataRate()
		{
            this.cmbDataRate.SelectedIndexChanged -= m_evhDataRateSelIndexChanged;
            try
            {
			    bool visibility = true;
			    if(this.m_eDeviceConnType == RealtimeDeviceConnectionType.GSM
			    && this.m_eSourceConnType == RealtimeSourceConnectionType.GPSServer)
			    {
				    visibility = true;
				    string[] arrDataRate = null;
				    switch(this.m_dialUpStation.Protocol)
				    {
					    case DialUpProtocol.ANALOG:
						    arrDataRate = new string[] {Resource.OptionAutomatic, "9600",
																"14400", "28800", "33600"};
						    break;
					    case DialUpProtocol.ISDN_110:
						    arrDataRate = new string[] {Resource.OptionAutomatic, "9600",
																"14400", "28800", "38400"};
						    break;
					    case DialUpProtocol.ISDN_120:
						    arrDataRate = new string[] {Resource.OptionAutomatic, "9600",
																"14400", "28800", "48000"};
						    break;
				    }
				    // For a protocol outside the three cases, arrDataRate stays null, the list is
				    // empty and the else branch sets DataRate to 0.
				    this.cmbDataRate.DataSource = arrDataRate;
				    int dataRate = this.m_dialUpStation.DataRate;
				    if(cmbDataRate.Items.Count > 0
						    && (dataRate > 0)
						    && cmbDataRate.Items.Contains(dataRate.ToString()))
				    {
					    cmbDataRate.SelectedItem = dataRate.ToString();
				    }
				    else
				    {
					    cmbDataRate.SelectedItem = Resource.OptionAutomatic;
					    // Zero is the station's value for Automatic, matching what
					    // cmbDataRate_SelectedIndexChanged stores when the text is not a number.
					    this.m_dialUpStation.DataRate = 0;
				    }
			    }
			    else
			    {
				    visibility = false;
			    }
			    this.lblDataRate.Visible = visibility;
			    this.cmbDataRate.Visible = visibility;
                lblBps.Visible = visibility;
                }
            catch (Exception exc)
            {
                AppUtilities.LogError(log,exc);
            }
            finally
            {
                this.cmbDataRate.SelectedIndexChanged += m_evhDataRateSelIndexChanged;
            }
        }
		#region Event handlers
		/// <summary>
		/// The text handlers copy input into the station as it is typed; nothing is checked until
		/// Deactivate.
		/// </summary>
		private void tbxStationName_TextChanged(object sender, System.EventArgs e)
		{
            try
            {
            m_dialUpStation.Name = tbxStationName.Text;
			}
            catch (Exception)
            {
                // Ignore any exception
			}
		}

		private void tbxNumber_TextChanged(object sender, System.EventArgs e)
		{
            try
            {
            m_dialUpStation.PhoneNumber = tbxNumber.Text;
			}
            catch (Exception)
            {
                // Ignore any exception
			}
		}

		private void cmbProtocol_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            try
            {
            // Changing the protocol changes which rates are offered, so the list is rebuilt, and a
            // stored rate the new protocol lacks falls back to 0.
            m_dialUpStation.Protocol = this.GetProtocolEnumValue((EnumListItem)cmbProtocol.SelectedItem);
                this.SetDataRate();
			}
            catch (Exception)
            {
                // Ignore any exception
            }
		}

		private void chbSendUserId_CheckStateChanged(object sender, System.EventArgs e)
		{
            try
            {
			m_dialUpStation.SendUserID = chbSendUserId.Checked;
			ModifySendUserIDControls();
			}
            catch (Exception)
            {
                // Ignore any exception
			}
		}

		private void tbxUserId_TextChanged(object sender, System.EventArgs e)
		{
            try
            {
            m_dialUpStation.UserID = tbxUserId.Text;
			}
            catch (Exception)
            {
                // Ignore any exception
			}
		}

		private void tbxPassword_TextChanged(object sender, System.EventArgs e)
		{
            try
            {
            m_dialUpStation.Password = tbxPassword.Text;
			}
            catch (Exception)
            {
                // Ignore any exception
			}
		}

		/// <summary>
		/// The Automatic entry fails int.Parse, so DataRate becomes 0 and the bps label is hidden.
		/// Picking "28800" stores 28800 and shows the label.
		/// </summary>
		private void cmbDataRate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				this.lblBps.Visible = (this.cmbDataRate.Text == Resource.OptionAutomatic)
													? false : true;
				int dataRate = 0;
				try
				{
				dataRate = int.Parse(this.cmbDataRate.Text);
				}
				catch
				{}
				this.m_dialUpStation.DataRate = dataRate;
			}
			catch (Exception)
			{
				// Ignore any exception
			}
		}
		#endregion // Event handlers

		#region IWizardPage members
		#region Properties
		/// <summary>
		/// Builds a new wizard on every read: an Internet source continues with internet connection
		/// settings, a GPS server source continues with RTK data format, and any other type gives
		/// null.
		/// </summary>
		public IWizard Wizard 
		{
			// returns wizard
			get
			{			
				IWizard wizard = null;                
				if(m_eSourceConnType == RealtimeSourceConnectionType.Internet)
				{
					wizard = new Wizard(String.Empty, 
				   	new IWizardPage[] { new InternetConnectionSettingsWizardPage() }, 
						m_arrObjects);
				}
				else if(m_eSourceConnType == RealtimeSourceConnectionType.GPSServer)
				{
					wizard = new Wizard(String.Empty, 
						new IWizardPage[] { new RTKDataFormatWizardPage() }, 
						m_arrObjects);
				}
				return wizard;
			}
		}
      /// <summary>
      /// The page is hosted through its panel rather than the form, so the panel's handle is
      /// returned and Parent moves the panel into the host control.
      /// </summary>
      public IntPtr WindowHandle
      {
         get { return pnlPage.Handle; }
      }
		public Control Parent
		{
			set
			{
				pnlPage.Parent = value;
			}
		}

		#endregion // properties

		#region Methods	

		public bool HasWizard()
		{
			return true;
		}

		/// <summary>
		/// Expects a non-null array, since foreach over null throws. A device without a source
		/// connection gets a new DialUpConnection so its Type can be read. If several profiles are
		/// passed, the last one decides the connection types.
		/// </summary>
		public void SetObjects(object[] arrObject) 
		{ 
            m_arrObjects = arrObject;
			foreach (object obj in m_arrObjects)
			{
				if (obj is IRealtimeProfile)
				{
					m_rtDevice = ((IRealtimeProfile)obj).Device;
					if(m_rtDevice.SourceConnection == null)
					{
						m_rtDevice.SourceConnection = new DialUpConnection();
					}
					this.m_eSourceConnType = m_rtDevice.SourceConnection.Type;
					this.m_eDeviceConnType = m_rtDevice.DeviceConnection.Type;
					// Both refreshes run after the two connection types are known, because each
					// one reads them.
					ModifySendUserIDControls();
					SetDataRate();
				}

			}
		}

		/// <summary>
		/// Only Next validates and saves; any other navigation returns true and leaves the station
		/// unsaved. Each failed check shows a warning and returns false, which keeps the user on
		/// the page. Exceptions are swallowed and navigation proceeds.
		/// </summary>
		public bool Deactivate(PageNavigationType eType)
		{
			try
			{
				if (eType == PageNavigationType.Next)
				{
					#region validation
					if(String.IsNullOrEmpty(m_dialUpStation.Name))
					{
						MessageBox.Show(Resource.MsgEnterStationName, Resource.CapGNSSSettings,
												MessageBoxButtons.OK,  MessageBoxIcon.Warning, 
												MessageBoxDefaultButton.Button1 );
						return false;
					}
					else
					{
						DialUpStationManager dialUpStationManager = 
							GNSSMeasurementEngine.DialUpStationManager;
						// A new station is tested until this page has added it; an existing one
						// only when renamed, so a station is never reported as clashing with
						// itself.
						if((String.IsNullOrEmpty(m_strNameBeforeEdit)
								? dialUpStationManager.QueryStation(m_dialUpStation.ID) == null
								: m_strNameBeforeEdit != m_dialUpStation.Name) 
							&& (dialUpStationManager.IsStationNameUnique(m_dialUpStation.Name) == false))
						{
							MessageBox.Show(Resource.MsgStationExists, Resource.CapGNSSSettings,
													MessageBoxButtons.OK,  MessageBoxIcon.Warning, 
													MessageBoxDefaultButton.Button1 );
							return false;
						}
					}
					if(String.IsNullOrEmpty(m_dialUpStation.PhoneNumber))
					{
						MessageBox.Show(Resource.MsgEnterDialupNumber, Resource.CapGNSSSettings,
												MessageBoxButtons.OK,  MessageBoxIcon.Warning, 
												MessageBoxDefaultButton.Button1 );
						return false;
					}
					// The user ID and password are required only when Send user ID is checked and
					// offered, that is for GPS server sources.
					if(m_dialUpStation.SendUserID && m_eSourceConnType == RealtimeSourceConnectionType.GPSServer)
					{
						if(String.IsNullOrEmpty(m_dialUpStation.UserID))
						{
							MessageBox.Show(Resource.MsgEnterUserId, Resource.CapGNSSSettings,
													MessageBoxButtons.OK,  MessageBoxIcon.Warning, 
													MessageBoxDefaultButton.Button1 );
							return false;
						}
						if(String.IsNullOrEmpty(m_dialUpStation.Password))
						{
							MessageBox.Show(Resource.MsgEnterPassword, Resource.CapGNSSSettings,
													MessageBoxButtons.OK,  MessageBoxIcon.Warning, 
													MessageBoxDefaultButton.Button1 );
							return false;
						}
					}
					#endregion // validation
					// Stamps the source type on the station before it is stored.
					m_dialUpStation.ConnectionType = m_eSourceConnType;

					DialUpStationManager manager = 
						GNSSMeasurementEngine.DialUpStationManager;
					// An already-known station is not added again; because it was edited in place,
					// Save persists the changes.
					if(manager.QueryStation(m_dialUpStation.ID) == null)
					{
						manager.AddStation(m_dialUpStation);
					}
					manager.Save();					
					// The station becomes the access point of an internet dial-up connection or
					// the reference station of a dial-up connection; other connection types are
					// left untouched.
					if(this.m_rtDevice != null)
					{
						if(this.m_rtDevice.SourceConnection is InternetConnectionDialUp)
						{
							((InternetConnectionDialUp)m_rtDevice.SourceConnection).
									AccessPoint = m_dialUpStation;
						}
						else if(this.m_rtDevice.SourceConnection is DialUpConnection)
						{
							((DialUpConnection)m_rtDevice.SourceConnection).
									ReferenceStation = m_dialUpStation;
						}
					}
				}
			}	
			catch (Exception)
			{
				// Ignore any exception
			}
			return true;
		}
		#endregion

		#endregion // IWizardPage members

		#region Dispose and InitializeComponent
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialUpStationDetailsWizardPage));
			this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
			this.lblBps = new System.Windows.Forms.Label();
			this.cmbDataRate = new System.Windows.Forms.ComboBox();
			this.lblDataRate = new System.Windows.Forms.Label();
			this.tbxPassword = new ALRINOR.Zeno.UIControls.TextBoxEx();
			this.tbxUserId = new ALRINOR.Zeno.UIControls.TextBoxEx();
			this.lblPassword = new System.Windows.Forms.Label();
			this.lblUserId = new System.Windows.Forms.Label();
			this.chbSendUserId = new System.Windows.Forms.CheckBox();
			this.cmbProtocol = new System.Windows.Forms.ComboBox();
			this.tbxNumber = new ALRINOR.Zeno.UIControls.TextBoxEx();
			this.tbxStationName = new ALRINOR.Zeno.UIControls.TextBoxEx();
			this.lblProtocol = new System.Windows.Forms.Label();
			this.lblNumber = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlPage
			// 
			resources.ApplyResources(this.pnlPage, "pnlPage");
			this.pnlPage.Controls.Add(this.lblBps);
			this.pnlPage.Controls.Add(this.cmbDataRate);
			this.pnlPage.Controls.Add(this.lblDataRate);
			this.pnlPage.Controls.Add(this.tbxPassword);
			this.pnlPage.Controls.Add(this.tbxUserId);
			this.pnlPage.Controls.Add(this.lblPassword);
			this.pnlPage.Controls.Add(this.lblUserId);
			this.pnlPage.Controls.Add(this.chbSendUserId);
			this.pnlPage.Controls.Add(this.cmbProtocol);
			this.pnlPage.Controls.Add(this.tbxNumber);
			this.pnlPage.Controls.Add(this.tbxStationName);
			this.pnlPage.Controls.Add(this.lblProtocol);
			this.pnlPage.Controls.Add(this.lblNumber);
			this.pnlPage.Controls.Add(this.lblName);
			this.pnlPage.Controls.Add(this.lblTitle);
			this.pnlPage.Name = "pnlPage";
			// 
			// lblBps
			// 
			resources.ApplyResources(this.lblBps, "lblBps");
			this.lblBps.Name = "lblBps";
			// 
			// cmbDataRate
			// 
			resources.ApplyResources(this.cmbDataRate, "cmbDataRate");
			this.cmbDataRate.Name = "cmbDataRate";
			// 
			// lblDataRate
			// 
			resources.ApplyResources(this.lblDataRate, "lblDataRate");
			this.lblDataRate.Name = "lblDataRate";
			// 
			// tbxPassword
			// 
			resources.ApplyResources(this.tbxPassword, "tbxPassword");
			this.tbxPassword.Name = "tbxPassword";
			this.tbxPassword.TextChanged += new System.EventHandler(this.tbxPassword_TextChanged);
			// 
			// tbxUserId
			// 
			resources.ApplyResources(this.tbxUserId, "tbxUserId");
			this.tbxUserId.Name = "tbxUserId";
			this.tbxUserId.TextChanged += new System.EventHandler(this.tbxUserId_TextChanged);
			// 
			// lblPassword
			// 
			resources.ApplyResources(this.lblPassword, "lblPassword");
			this.lblPassword.Name = "lblPassword";
			// 
			// lblUserId
			// 
			resources.ApplyResources(this.lblUserId, "lblUserId");
			this.lblUserId.Name = "lblUserId";
			// 
			// chbSendUserId
			// 
			resources.ApplyResources(this.chbSendUserId, "chbSendUserId");
			this.chbSendUserId.Name = "chbSendUserId";
			this.chbSendUserId.CheckStateChanged += new System.EventHandler(this.chbSendUserId_CheckStateChanged);
			// 
			// cmbProtocol
			// 
			resources.ApplyResources(this.cmbProtocol, "cmbProtocol");
			this.cmbProtocol.Name = "cmbProtocol";
			this.cmbProtocol.SelectedIndexChanged += new System.EventHandler(this.cmbProtocol_SelectedIndexChanged);
			// 
			// tbxNumber
			// 
			resources.ApplyResources(this.tbxNumber, "tbxNumber");
			this.tbxNumber.Name = "tbxNumber";
			this.tbxNumber.TextChanged += new System.EventHandler(this.tbxNumber_TextChanged);
			// 
			// tbxStationName
			// 
			resources.ApplyResources(this.tbxStationName, "tbxStationName");
			this.tbxStationName.Name = "tbxStationName";
			this.tbxStationName.TextChanged += new System.EventHandler(this.tbxStationName_TextChanged);
			// 
			// lblProtocol
			// 
			resources.ApplyResources(this.lblProtocol, "lblProtocol");
			this.lblProtocol.Name = "lblProtocol";
			// 
			// lblNumber
			// 
			resources.ApplyResources(this.lblNumber, "lblNumber");
			this.lblNumber.Name = "lblNumber";
			// 
			// lblName
			// 
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.Name = "lblName";
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// DialUpStationDetailsWizardPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnlPage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "DialUpStationDetailsWizardPage";
			this.pnlPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion // Dispose and InitializeComponent

		#region IWizardPage Members

		/// <summary>
		/// Calls made through IWizardPage reach this explicit implementation, which forwards to
		/// Form.Activate.
		/// </summary>
		void IWizardPage.Activate()
		{
			this.Activate();
		}

		#endregion
	}
}
