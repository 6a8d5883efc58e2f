/*
 * Lets the user pick an NTRIP mountpoint for the mobile phone device of a realtime profile, as a
 * page hosted inside a wizard. SetObjects takes the profile from the object array and caches the
 * phone, its device connection and its data server. It then activates the phone's internet
 * connection over Bluetooth or the internal modem and fills the list box with the mountpoints the
 * phone returns. Picking a list entry stores the id and pushes it to the phone's internet source
 * connection. Deactivate keeps the page open on Next until an id exists, and on any other
 * navigation it closes the connection; most failures are swallowed, with lblMsg showing status
 * text instead.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Ports;

namespace ALRINOR.Zeno.Wizards.Internet
{
	/// <summary>
	/// Summary description for SelectMountpointWizardPage.
	/// </summary>
	internal class SelectMountpointWizardPage : Form, IWizardPage
	{
        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        /// <summary>
        /// Holds the array passed to SetObjects, which SetObjects then scans for realtime profiles.
        /// </summary>
        private object[] m_arrObjects;
        /// <summary>
        /// Set by a list selection or by the MountpointID setter; Deactivate treats null or empty
        /// as nothing chosen.
        /// </summary>
        private string m_strMountpointId;
        private string[] m_arrStrMountpts;
        /// <summary>
        /// These three are assigned in SetObjects; if the array holds several profiles, the last
        /// one processed wins.
        /// </summary>
        private ALRINOR.Zeno.GNSS.Realtime.MobilePhone m_mobilePhone;
        private ALRINOR.Zeno.GNSS.Realtime.RealtimeDataServer m_dataServer;
        private ALRINOR.Zeno.GNSS.Realtime.IRealtimeDeviceConnection m_rtDeviceConnection;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.ListBox lbxMountpoints;
        private System.Windows.Forms.Label lblMsg;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public SelectMountpointWizardPage()
		{
			
			// Required designer support
			
			InitializeComponent();
            // Clears the designer text so no message shows until a load reports one.
            lblMsg.Text = "";
		}

        /// <summary>
        /// Gets or sets the available Mountpoint as string array.
        /// </summary>
        public string[] Mountpoints
        {
            get
            {
                return m_arrStrMountpts;
            }
            set
            {
                // The field is stored before the list is rebuilt, so it keeps the new value even
                // if updating the controls throws and the exception is swallowed.
                m_arrStrMountpts = value;
                try
                {
                    lbxMountpoints.Items.Clear();
                    if (m_arrStrMountpts != null)
                    {
                        for (int i = 0; i < m_arrStrMountpts.Length; i++)
                        {
                            lbxMountpoints.Items.Add(m_arrStrMountpts[i]);
                        }
                    }
                    if (m_arrStrMountpts != null && m_arrStrMountpts.Length > 0)
                    {
                        lblMsg.Text = "";
                    }
                    else
                    {
                        // Covers both a null array and a zero-length array, e.g. a server that
                        // returned an empty source table.
                        lblMsg.Text = Resource.NTRIPSourceTableNotFound;
                    }                              
                }
                catch (System.Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Sets / gets the selected Mountpoint ID
        /// </summary>
        public string MountpointID
        {
            get
            {
                return m_strMountpointId;
            }
            set
            {
                m_strMountpointId = value;
                // Selecting a matching string can raise SelectedIndexChanged, which then writes
                // the id to the phone's internet connection as well.
                lbxMountpoints.SelectedItem = m_strMountpointId;
            }
        }

        /// <summary>
        /// Loads all available NTRIP stream mountpoints for the Internet connection
        /// </summary>
        private void LoadMountPoints()
        {
            try
            {
                // If GetMountpoints throws, the assignment never runs, so the previous list stays
                // and the catch shows CheckDeviceConnection.
                Mountpoints = m_mobilePhone.GetMountpoints();
                if (m_arrStrMountpts == null || m_arrStrMountpts.Length <= 0)
                {
                    lblMsg.Text = Resource.NTRIPSourceTableNotFound;
                }

                if (m_arrStrMountpts != null && m_arrStrMountpts.Length > 0)
                {
                    lblMsg.Text = "";
                }
            }
            catch (System.Exception ex)
            {
                lblMsg.Text = Resource.CheckDeviceConnection;
            }           
                       
        }
           
        /// <summary>
        /// Copies the phone's device type onto its internet connection and activates it through the
        /// matching link; any other connection type, including a ComPortConnection, gets no
        /// activation here.
        /// </summary>
        private void CreateInternetConnection()
        {
            try
            {
                if (m_rtDeviceConnection is BluetoothConnection)
                {
                   InternetConnection internetConnection =  (InternetConnection)m_mobilePhone.SourceConnection;
                    BluetoothConnection btConnection = (ALRINOR.Zeno.GNSS.Realtime.BluetoothConnection)m_rtDeviceConnection;
                    internetConnection.DeviceType = m_mobilePhone.DeviceType;
                    internetConnection.ActivateConnectionViaBluetooth(btConnection);
                }
                else if (!(m_rtDeviceConnection is ComPortConnection) && m_rtDeviceConnection is InternalGSMConnection)
                {
                    InternetConnection internetConnection = (InternetConnection)m_mobilePhone.SourceConnection;
                    InternalGSMConnection GSMConnection = (InternalGSMConnection)m_rtDeviceConnection;
                    internetConnection.DeviceType = m_mobilePhone.DeviceType;
                    internetConnection.ActivateConnectionViaInternalModem(GSMConnection);
                }

            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Only a Bluetooth-activated connection is disconnected; an internal-modem connection is
        /// left as it is.
        /// </summary>
        private void CloseInternetConnection()
        {
            try
            {
                if (m_rtDeviceConnection is BluetoothConnection)
                {
                    InternetConnection internetConnection = (InternetConnection)m_mobilePhone.SourceConnection;
                    internetConnection.Disconnect();
                }
            }
            catch (System.Exception ex)
            {
            }
        }

       

        /// <summary>
        /// This method is fired when the user clicks on the list box to choose the 
        /// mountpoint.
        /// The selected mountpoint is to be fetched using
        /// lbxMountpoints.SelectedItem.ToString() and is to be set to
        /// the mountpoint ID of the mobile phone's internet connection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbxMountpoints_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // SelectedItem is null when the selection is cleared; the resulting exception is
                // swallowed and the earlier id is kept.
                m_strMountpointId = lbxMountpoints.SelectedItem.ToString();
                InternetConnection internetConnection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)m_mobilePhone.SourceConnection;
                internetConnection.MountpointID = m_strMountpointId;
            }
            catch (System.Exception ex)
            {
            }
        }

        public IWizard Wizard
		{
			// Always null, matching HasWizard returning false.
			get {return null;}
		}

        public IntPtr WindowHandle
		{
			// Returns the inner panel's handle rather than the form's, because the panel is what
			// the host embeds.
			get {return pnlPage.Handle;}
		}
               
		#region IWizardPage interface

		public System.Windows.Forms.Control Parent
		{
			// Reparents only the panel into the host control, taking the page's child controls
			// with it.
			set {pnlPage.Parent = value;}
		}

        public bool HasWizard()
		{
			return false;
		}

		public void SetObjects(object[] arrObject)
		{
			this.m_arrObjects = arrObject;
          
			Cursor cursor = Cursor.Current;

            try
            {
                // A wait cursor covers the connection and network fetch; the finally block
                // restores the saved cursor even after a failure.
                Cursor.Current = Cursors.WaitCursor;

                foreach (object o in m_arrObjects)
                {
                    if (o is IRealtimeProfile)
                    {
                        IRealtimeDevice rtDevice = ((IRealtimeProfile)o).Device;
                        this.m_rtDeviceConnection = rtDevice.DeviceConnection;
                        // The casts require the profile's device to be a MobilePhone whose source
                        // is an InternetConnection; a mismatch throws, is caught below, and ends
                        // the loop.
                        InternetConnection connection = (InternetConnection)rtDevice.SourceConnection;
                        this.m_dataServer = connection.Server;
                        this.m_mobilePhone = (ALRINOR.Zeno.GNSS.Realtime.MobilePhone)rtDevice;
                        // Gives the phone the server from its own source connection, presumably so
                        // GetMountpoints queries that server.
                        this.m_mobilePhone.Server = this.m_dataServer;
                        // True when no list has been loaded yet (null) or the last load returned
                        // entries; after a load that returned an empty array, later calls skip
                        // reconnecting and reloading.
                        if (this.m_arrStrMountpts == null || this.m_arrStrMountpts.Length > 0)
                        {
                            // The connection is activated before the mountpoints are fetched.
                            CreateInternetConnection();
                            this.LoadMountPoints();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
            finally
            {
                Cursor.Current = cursor;
            }
		}

		public void Activate()
		{
			
		}

		public bool Deactivate(ALRINOR.Zeno.PageNavigationType eType)
		{
			if (eType == ALRINOR.Zeno.PageNavigationType.Next)
			{
                // Moving Next with no selection shows a warning and returns false so the wizard
                // stays on this page.
                if (string.IsNullOrEmpty(m_strMountpointId))
                {
                    System.Windows.Forms.MessageBox.Show(Resource.MsgSelectMountpt, Resource.CapGNSSSettings,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1);
                    return false;
                }
			}
            else
            {
                // Every navigation other than Next closes the connection and lets the page be
                // left.
                this.CloseInternetConnection();
            }
            return true;
		}

		#endregion


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the cached phone and connections are
			// not.
			if( disposing )
			{
				if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectMountpointWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.lblMsg = new System.Windows.Forms.Label();
            this.lbxMountpoints = new System.Windows.Forms.ListBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            this.pnlPage.Controls.Add(this.lblMsg);
            this.pnlPage.Controls.Add(this.lbxMountpoints);
            this.pnlPage.Controls.Add(this.lblTitle);
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Name = "pnlPage";
            // 
            // lblMsg
            // 
            resources.ApplyResources(this.lblMsg, "lblMsg");
            this.lblMsg.Name = "lblMsg";
            // 
            // lbxMountpoints
            // 
            resources.ApplyResources(this.lbxMountpoints, "lbxMountpoints");
            this.lbxMountpoints.Name = "lbxMountpoints";
            this.lbxMountpoints.SelectedIndexChanged += new System.EventHandler(this.lbxMountpoints_SelectedIndexChanged);
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // SelectMountpointWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SelectMountpointWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
