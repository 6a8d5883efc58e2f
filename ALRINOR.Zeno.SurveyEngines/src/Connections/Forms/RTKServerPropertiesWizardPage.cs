/*
 * Provides a wizard page that edits a realtime correction server's name, address, port and login,
 * writing each text box straight into the RealtimeDataServer handed over through Server.
 * SetObjects supplies the profile's mobile phone and its device connection, and Server supplies
 * the server object. The mountpoint, link and validation code dereference these fields, so both
 * must be set before the user edits or navigates. When NTRIP is checked, the mountpoint row
 * appears. Clicking its picture opens the phone's internet link, downloads the list with an
 * NTRIPClient, closes the link, and offers the list in a selection dialog. On Next, Deactivate
 * checks the name, its uniqueness, address, port, login and mountpoint in turn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALRINOR.Zeno.Forms;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards.NewProfile;
using System.ComponentModel;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.Wizards.Internet;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.Connections.Forms
{
    /// <summary>
    /// Page that edits a correction server's name, address, port and login. For NTRIP servers it
    /// also fetches and chooses a mountpoint. Edits go straight into the server object as the user
    /// types.
    /// </summary>
    internal class RTKServerPropertiesWizardPage : Form, IWizardPage
    {
        /// <summary>
        /// Used only as the title of the mountpoint selection dialog opened from the picture click.
        /// </summary>
        private const string c_strMountpt = "Mountpoint";

        private IContainer                components;
        private PanelEx                   pnlPage;
        private Label                     lblTitle;
        private TextBoxEx                 tbxServerName;
        private Label                     lblName;
        private TextBoxEx                 tbxUserId;
        private Label                     lblUserID;
        private TextBoxEx                 tbxPort;
        private Label                     lblPort;
        private TextBoxEx                 tbxAddress;
        private Label                     lblAddress;
        private TextBoxEx                 tbxPassword;
        private Label                     lblPassword;
        private CheckBox                  chbNtripServer;
        private TextBoxEx                 tbxMountpt;
        private Label                     lblMountpt;
        private TransparentPictureBox     tpxMountpt;
	    /// <summary>
	    /// Stored by SetObjects and read only by its own loop.
	    /// </summary>
	    private object[]                  m_arrObjects;
        /// <summary>
        /// If this is null or empty, as for a server that has no name yet, Deactivate skips the
        /// uniqueness check entirely.
        /// </summary>
        private string                    m_strNameBeforeEdit;
        /// <summary>
        /// Set only by SetObjects and null until then. Its SourceConnection is cast to
        /// InternetConnection to hold the mountpoint and to open and close the link.
        /// </summary>
        private MobilePhone               m_mobilePhone;  
      
        /// <summary>
        /// Edited in place. Every handler writes into this object, and the page keeps no separate
        /// copy to commit or roll back.
        /// </summary>
        private RealtimeDataServer        m_rtDataServer;
        /// <summary>
        /// Its runtime type decides whether CreateInternetConnection opens the link over Bluetooth,
        /// over the internal modem, or not at all.
        /// </summary>
        private IRealtimeDeviceConnection m_rtDeviceConnection;

        public RTKServerPropertiesWizardPage()
        {
            this.InitializeComponent();
            try
            {
                // Wrapped in a try so that a failing resource lookup leaves the page working
                // without the icon.
                this.tpxMountpt.Image = Resource.Properties;
            }
            catch { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the page from the resource file and wires each edit control's change event to
        /// the handler that copies its value into the server or connection.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RTKServerPropertiesWizardPage));
            this.pnlPage = new PanelEx();
            this.tpxMountpt = new TransparentPictureBox();
            this.tbxMountpt = new TextBoxEx();
            this.lblMountpt = new System.Windows.Forms.Label();
            this.chbNtripServer = new System.Windows.Forms.CheckBox();
            this.tbxPassword = new TextBoxEx();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbxUserId = new TextBoxEx();
            this.lblUserID = new System.Windows.Forms.Label();
            this.tbxPort = new TextBoxEx();
            this.lblPort = new System.Windows.Forms.Label();
            this.tbxAddress = new TextBoxEx();
            this.lblAddress = new System.Windows.Forms.Label();
            this.tbxServerName = new TextBoxEx();
            this.lblName = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.tpxMountpt);
            this.pnlPage.Controls.Add(this.tbxMountpt);
            this.pnlPage.Controls.Add(this.lblMountpt);
            this.pnlPage.Controls.Add(this.chbNtripServer);
            this.pnlPage.Controls.Add(this.tbxPassword);
            this.pnlPage.Controls.Add(this.lblPassword);
            this.pnlPage.Controls.Add(this.tbxUserId);
            this.pnlPage.Controls.Add(this.lblUserID);
            this.pnlPage.Controls.Add(this.tbxPort);
            this.pnlPage.Controls.Add(this.lblPort);
            this.pnlPage.Controls.Add(this.tbxAddress);
            this.pnlPage.Controls.Add(this.lblAddress);
            this.pnlPage.Controls.Add(this.tbxServerName);
            this.pnlPage.Controls.Add(this.lblName);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Name = "pnlPage";
            // 
            // tpxMountpt
            // 
            resources.ApplyResources(this.tpxMountpt, "tpxMountpt");
            this.tpxMountpt.Name = "tpxMountpt";
            this.tpxMountpt.Click += new System.EventHandler(this.tpxMountpt_Click);
            // 
            // tbxMountpt
            // 
            resources.ApplyResources(this.tbxMountpt, "tbxMountpt");
            this.tbxMountpt.Name = "tbxMountpt";
            this.tbxMountpt.TextChanged += new System.EventHandler(this.tbxMountpt_TextChanged);
            // 
            // lblMountpt
            // 
            resources.ApplyResources(this.lblMountpt, "lblMountpt");
            this.lblMountpt.Name = "lblMountpt";
            // 
            // chbNtripServer
            // 
            resources.ApplyResources(this.chbNtripServer, "chbNtripServer");
            this.chbNtripServer.Name = "chbNtripServer";
            this.chbNtripServer.CheckStateChanged += new System.EventHandler(this.chbNtripServer_CheckStateChanged);
            // 
            // tbxPassword
            // 
            resources.ApplyResources(this.tbxPassword, "tbxPassword");
            this.tbxPassword.Name = "tbxPassword";
            this.tbxPassword.TextChanged += new System.EventHandler(this.tbxPassword_TextChanged);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // tbxUserId
            // 
            resources.ApplyResources(this.tbxUserId, "tbxUserId");
            this.tbxUserId.Name = "tbxUserId";
            this.tbxUserId.TextChanged += new System.EventHandler(this.tbxUserId_TextChanged);
            // 
            // lblUserID
            // 
            resources.ApplyResources(this.lblUserID, "lblUserID");
            this.lblUserID.Name = "lblUserID";
            // 
            // tbxPort
            // 
            resources.ApplyResources(this.tbxPort, "tbxPort");
            this.tbxPort.Name = "tbxPort";
            this.tbxPort.TextChanged += new System.EventHandler(this.tbxPort_TextChanged);
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // tbxAddress
            // 
            resources.ApplyResources(this.tbxAddress, "tbxAddress");
            this.tbxAddress.Name = "tbxAddress";
            this.tbxAddress.TextChanged += new System.EventHandler(this.tbxAddress_TextChanged);
            // 
            // lblAddress
            // 
            resources.ApplyResources(this.lblAddress, "lblAddress");
            this.lblAddress.Name = "lblAddress";
            // 
            // tbxServerName
            // 
            resources.ApplyResources(this.tbxServerName, "tbxServerName");
            this.tbxServerName.Name = "tbxServerName";
            this.tbxServerName.TextChanged += new System.EventHandler(this.tbxServerName_TextChanged);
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
            // RTKServerPropertiesWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RTKServerPropertiesWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Public functions
        /// <summary>
        /// Deactivate dereferences this value without a catch, so it must be set before the page is
        /// left with Next. The handlers dereference it too but swallow the error.
        /// </summary>
        public RealtimeDataServer Server
        {
            set
            {
                this.m_rtDataServer = value;
                // Keep the starting name so Deactivate can check uniqueness only when the name has
                // changed.
                this.m_strNameBeforeEdit = this.m_rtDataServer.Name;
                    this.tbxServerName.Text = m_strNameBeforeEdit;
                
                    this.tbxAddress.Text = this.m_rtDataServer.Address;
                
                    // Each text assignment raises its TextChanged handler, which writes the same
                    // value back to the server.
                    this.tbxPort.Text = this.m_rtDataServer.PortNumber.ToString();
                
                    this.tbxUserId.Text = this.m_rtDataServer.UserID;
                
                    this.tbxPassword.Text = this.m_rtDataServer.Password;
                
                    // Setting Checked raises CheckStateChanged only when the value actually
                    // changes, so the explicit call below is what syncs the mountpoint row when it
                    // stays the same.
                    this.chbNtripServer.Checked = this.m_rtDataServer.UseNTRIP;

                // This call also writes the checkbox state back to UseNTRIP.
                this.SetMountpointUIProperties();
            }
            get
            {
                return this.m_rtDataServer;            
            }
        }

        /// <summary>
        /// Reads and writes only the text box. Setting it raises TextChanged, which copies the
        /// value onto the phone's internet connection.
        /// </summary>
        public string MountpointID
        {
            set { this.tbxMountpt.Text = value; }
            get { return this.tbxMountpt.Text; }
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Shows the mountpoint label, text box and picture only while NTRIP is checked. Both the
        /// Server setter and the checkbox handler call it.
        /// </summary>
        private void SetMountpointUIProperties()
        {            
            // Set up UI for downloading Mountpoint list
            bool bEnable = (this.m_rtDataServer.UseNTRIP = this.chbNtripServer.Checked) ? true : false;

            if (bEnable)
            {
                this.tbxMountpt.Visible = true;
                this.tpxMountpt.Visible = true;
                this.lblMountpt.Visible = true;
            }
            else
            {
                this.tbxMountpt.Visible = false;
                this.tpxMountpt.Visible = false;
                this.lblMountpt.Visible = false;                    
            }
        }

        /// <summary>
        /// Opens the internet link through the phone before the mountpoint download. It is used
        /// only for Bluetooth and internal GSM device connections, and any other kind is left as it
        /// is.
        /// </summary>
        private void CreateInternetConnection()
        {
            // Any failure is swallowed, so the download is still attempted over whatever link
            // exists. This includes a null phone and a source connection that is not an
            // InternetConnection.
            try
            { 
                // Only the Bluetooth branch copies the phone's device type onto the internet
                // connection before activating. The internal modem branch activates straight away.
                if (m_rtDeviceConnection is BluetoothConnection)
                {
                    IRealtimeSourceConnection srcConn = this.m_mobilePhone.SourceConnection;
                    InternetConnection iconn = (InternetConnection)srcConn;

                    iconn.DeviceType = this.m_mobilePhone.DeviceType;
                    BluetoothConnection bluetoothConn = (BluetoothConnection)m_rtDeviceConnection;

                    iconn.ActivateConnectionViaBluetooth(bluetoothConn);
                }
                else if (m_rtDeviceConnection is InternalGSMConnection)
                {
                    IRealtimeSourceConnection srcConn = this.m_mobilePhone.SourceConnection;
                    InternetConnection iconn = (InternetConnection)srcConn;
                    InternalGSMConnection igsmConn = (InternalGSMConnection)m_rtDeviceConnection;
                    iconn.ActivateConnectionViaInternalModem(igsmConn);
                }
            }
            catch (Exception){}
        }
        
        /// <summary>
        /// Mirrors CreateInternetConnection and covers the same two connection kinds. Failures are
        /// swallowed so the download path can always reach its cleanup.
        /// </summary>
        private void CloseInternetConnection()
        {
            try
            {
                // Uses the same test as CreateInternetConnection, so a link opened there is the
                // one disconnected here.
                if (m_rtDeviceConnection is BluetoothConnection || m_rtDeviceConnection is InternalGSMConnection)
                {
                    IRealtimeSourceConnection srcConn = this.m_mobilePhone.SourceConnection;
                    InternetConnection iconn = (InternetConnection)srcConn;
                    iconn.Disconnect();
                }
            }
            catch (Exception){}            
        }	    
        #endregion

        #region UI event handler implementation
        private void tbxServerName_TextChanged(object sender, EventArgs e)
        {
            // If the server is not set yet, the exception is swallowed and the typed text is kept
            // only in the box.
            try
            {
                this.m_rtDataServer.Name = this.tbxServerName.Text;
            }
            catch { }            
        }

        private void tbxAddress_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.m_rtDataServer.Address = this.tbxAddress.Text;
            }
            catch { }            
        }

        private void tbxPort_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Text that does not parse, or does not fit an int, is ignored and the last valid
                // port stays. For example, "21O1" keeps the port from before.
                int iPortNumber = Convert.ToInt32(this.tbxPort.Text);                
                // Text that parses but is zero or negative is stored. For example, "-1" becomes
                // port -1 and is rejected only later by Deactivate's port check.
                this.m_rtDataServer.PortNumber = iPortNumber;
            }
            catch (Exception){}            
        }

        private void tbxUserId_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.m_rtDataServer.UserID = this.tbxUserId.Text;
            }
            catch { }            
        }

        private void tbxPassword_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.m_rtDataServer.Password = this.tbxPassword.Text;
            }
            catch { }            
        }

        private void chbNtripServer_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs on every check or uncheck, so toggling the box writes UseNTRIP at once, not
                // only when the page is left.
                this.SetMountpointUIProperties();
            }
            catch { }            
        }

        private void tbxMountpt_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The mountpoint is kept on the phone's internet connection, not on the server
                // object, and it is updated on every keystroke.
                InternetConnection iconn = (InternetConnection)this.m_mobilePhone.SourceConnection;
                // Fails silently when the phone is not set or its source connection is not an
                // InternetConnection.
                iconn.MountpointID = this.tbxMountpt.Text;
            }
            catch { }            
        }

        private void tpxMountpt_Click(object sender, EventArgs e)
        {
            try
            {
                // Created before the download, so it is simply discarded when no mountpoints come
                // back.
                SelectMountpointWizardPage page = new SelectMountpointWizardPage();
                // Starts empty so that a failed connect or download falls through to the warning
                // below rather than to a null array.
                string[]                   arrMountpt = new string[0];

                // Saved so that the finally block can put back whatever cursor was showing, not
                // just the default one.
                Cursor crsrBefore = Cursor.Current;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // Address, port and login are taken from the server object, so they reflect
                    // the text boxes as last accepted by their handlers.
                    NTRIPClient ntripClient = new NTRIPClient(this.m_rtDataServer.Address,
                                                              this.m_rtDataServer.PortNumber,
                                                              this.m_rtDataServer.UserID,
                                                              this.m_rtDataServer.Password);
                    // The client is created before the link is opened. It connects only when
                    // GetMountpoints runs.
                    this.CreateInternetConnection();
                    arrMountpt = ntripClient.GetMountpoints();
               }
               catch { }
               finally
               {
                   // The link is closed after every download attempt, whether it succeeds or
                   // fails, and the wait cursor is restored.
                   this.CloseInternetConnection();
                   Cursor.Current = crsrBefore;
               }

               // An empty array shows this warning and ends without a dialog. It can come from a
               // failed link, a swallowed download error or a server that lists nothing.
               if (arrMountpt.Length <= 0)
	           {
                  // Passes "\n" as the first format argument, so the message can break across
                  // lines.
                  string strErrMsg = string.Format(Resource.MsgMountptDownloadFailed, "\n");
                  // The message box is modal, so the method returns only after the user closes it.
                  MessageBox.Show(strErrMsg, Resource.CapGNSSSettings, MessageBoxButtons.OK,
                                                                       MessageBoxIcon.Warning,
                                                                       MessageBoxDefaultButton.Button1);   
                  return;               
               }

               page.Mountpoints = arrMountpt;
               // The dialog hosts the selection page. Only an OK result reads the page's chosen
               // ID.
               EditPropertiesWizardDialog dlg = new EditPropertiesWizardDialog(page);
                      dlg.Text        = c_strMountpt;

               if (DialogResult.OK == dlg.Run())
               {                    
                   // The chosen mountpoint goes to the connection first, and the text box is then
                   // refreshed from it. Its TextChanged sets the same value again.
                   InternetConnection iconn = (InternetConnection)this.m_mobilePhone.SourceConnection;
                                      iconn.MountpointID = page.MountpointID;
                                      this.tbxMountpt.Text = iconn.MountpointID;                  
               }
            }
            catch (Exception) { }    
        }
	#endregion

        #region IWizardPage interface implementation
        /// <summary>
        /// This page ends the chain. HasWizard returns false and this returns null, so no follow-on
        /// wizard is built.
        /// </summary>
        public IWizard Wizard
        {
            get { return null; }
        }

        public IntPtr WindowHandle
        {
            // The host embeds the inner panel rather than the form, so both the handle and Parent
            // refer to pnlPage.
            get { return this.pnlPage.Handle; }
        }

        public Control Parent
        {
            set { this.pnlPage.Parent = value; }
        }

        public bool HasWizard()
        {
            return false;
        }

        /// <summary>
        /// Objects that are not realtime profiles are skipped. If no profile is found, the phone
        /// and device connection keep their earlier values.
        /// </summary>
        public void SetObjects(object[] arrObject)
        {         
            this.m_arrObjects = arrObject;
	
            // Unlike the radio page, this loop does not stop early, so the last profile in the
            // array wins.
            foreach(object obj in m_arrObjects)
            {
                if (obj is IRealtimeProfile)
                {
                    IRealtimeDevice rtDevice = ((IRealtimeProfile)obj).Device;

                    // The cast throws if the profile's device is not a MobilePhone. There is no
                    // catch here, so a failure reaches the caller.
                    this.m_mobilePhone = (MobilePhone)rtDevice;

                    // Taken from the device interface rather than the cast phone, but it is the
                    // same object.
                    this.m_rtDeviceConnection = rtDevice.DeviceConnection;
                }
            }  
        }

        /// <summary>
        /// Nothing is refreshed on activation. The fields are filled once, when Server is set.
        /// </summary>
        public void Activate()
        {

        }

        /// <summary>
        /// Only Next runs the checks, so Back and any other navigation pass. Edits already written
        /// into the server object stay there. The checks stop at the first failure and show one
        /// warning each.
        /// </summary>
        public bool Deactivate(PageNavigationType eType)
        {
            if (eType == PageNavigationType.Next)
            {
                //check that server name's not null
                if (string.IsNullOrEmpty(this.m_rtDataServer.Name))
                {
                    MessageBox.Show(Resource.MsgEnterServerName, Resource.CapGNSSSettings,
                                                                 MessageBoxButtons.OK,
                                                                 MessageBoxIcon.Warning,
                                                                 MessageBoxDefaultButton.Button1);   
                    return false;
                }

                //check that name is unique
                if (!(string.IsNullOrEmpty(this.m_strNameBeforeEdit))
                    && (!this.m_strNameBeforeEdit.Equals(this.m_rtDataServer.Name)))
                {
                    RealtimeDataServerManager dsManager = GNSSMeasurementEngine.RealtimeDataServerManager;

                    if (!dsManager.IsServerNameUnique(this.m_rtDataServer.Name))
                    {
                        MessageBox.Show(Resource.MsgServerExists, Resource.CapGNSSSettings,
                                                                  MessageBoxButtons.OK,
                                                                  MessageBoxIcon.Warning,
                                                                  MessageBoxDefaultButton.Button1);   
                        return false;
                    }
                }
                
                //check that server address's not null
	            if (string.IsNullOrEmpty(this.m_rtDataServer.Address))
                {
                    MessageBox.Show(Resource.MsgEnterServerAddress, Resource.CapGNSSSettings,
                                                                    MessageBoxButtons.OK,
                                                                    MessageBoxIcon.Warning,
                                                                    MessageBoxDefaultButton.Button1);   
                    return false;
                }
                
                //check server port
                if (this.m_rtDataServer.PortNumber <= 0)
                {
                    MessageBox.Show(Resource.MsgEnterPortNumber, Resource.CapGNSSSettings,
                                                                 MessageBoxButtons.OK,
                                                                 MessageBoxIcon.Warning,
                                                                 MessageBoxDefaultButton.Button1);   
                    return false;
                }
                
                // A login is optional, but once a user ID is given a password is required too.
                if (string.IsNullOrEmpty(this.m_rtDataServer.UserID))
                { } //allow empty userid
                else
                {
                    if (string.IsNullOrEmpty(this.m_rtDataServer.Password))
                    {
                        MessageBox.Show(Resource.MsgEnterPassword, Resource.CapGNSSSettings,
                                                                   MessageBoxButtons.OK,
                                                                   MessageBoxIcon.Warning,
                                                                   MessageBoxDefaultButton.Button1);   
                        return false;
                    }                       
                }
                
                // The cast happens even when NTRIP is off. If the phone's source connection is not
                // an InternetConnection, it throws out of Deactivate.
                InternetConnection iconn = (InternetConnection)this.m_mobilePhone.SourceConnection;
                // The mountpoint is read from the connection rather than the text box. Each
                // TextChanged copies the box into the connection, so the two normally agree.
                if (this.chbNtripServer.Checked && string.IsNullOrEmpty(iconn.MountpointID))
                {
                    MessageBox.Show(Resource.MsgEnterMountpoint, Resource.CapGNSSSettings, 
                                                                 MessageBoxButtons.OK,
                                                                 MessageBoxIcon.Warning,
                                                                 MessageBoxDefaultButton.Button1);   
                    return false;
                }
            }

            // Reached both by non-Next navigation and when every check passes.
            return true;
        }
        #endregion
    }
}
