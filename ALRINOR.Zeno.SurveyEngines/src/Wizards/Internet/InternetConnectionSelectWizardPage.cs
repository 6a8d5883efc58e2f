using System;
using System.Windows.Forms;
using ALRINOR.Zeno.Devices;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards.NewProfile;
using ALRINOR.Zeno.UIControls;

namespace ALRINOR.Zeno.Wizards.Internet
{
    /// <summary>
    /// Selection page for the Internet connection
    /// </summary>
    internal class InternetConnectionSelectWizardPage : Form, IWizardPage
    {
        #region Designer Fields

        private System.ComponentModel.IContainer components = null;
        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.RadioButton rbtActiveConn;
        private System.Windows.Forms.RadioButton rbtNewConn;

        #endregion

        #region Private Fields

        private object[] m_arrObjects = null;
        private ALRINOR.Zeno.GNSS.Realtime.IRealtimeDevice m_rtDevice = null;
        private ALRINOR.Zeno.GNSS.Realtime.IRealtimeProfile m_rtProfile = null;
        private NewProfileWizard.Settings m_settings = new NewProfileWizard.Settings();

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public InternetConnectionSelectWizardPage()
        {
            // The radio buttons are wired to SetConnectionType here, but m_rtDevice is still null
            // until SetObjects runs, so this initial check creates no connection object.
            this.InitializeComponent();

            // Default selection is "New"
            this.rbtNewConn.Checked = true;
        }

        #endregion

        #region Overrides of Form

        /// <summary>
        /// Releases the unmanaged resources used by the Form and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternetConnectionSelectWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.rbtNewConn = new System.Windows.Forms.RadioButton();
            this.rbtActiveConn = new System.Windows.Forms.RadioButton();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.rbtNewConn);
            this.pnlPage.Controls.Add(this.rbtActiveConn);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Name = "pnlPage";
            // 
            // rbtNewConn
            // 
            resources.ApplyResources(this.rbtNewConn, "rbtNewConn");
            this.rbtNewConn.Name = "rbtNewConn";
            this.rbtNewConn.CheckedChanged += new System.EventHandler(this.rbtNewConn_CheckedChanged);
            // 
            // rbtActiveConn
            // 
            resources.ApplyResources(this.rbtActiveConn, "rbtActiveConn");
            this.rbtActiveConn.Name = "rbtActiveConn";
            this.rbtActiveConn.CheckedChanged += new System.EventHandler(this.rbtActiveConn_CheckedChanged);
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // InternetConnectionSelectWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "InternetConnectionSelectWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Asks the user what kind of an Internet connection should be used for RTX connection (4.8:
        /// 'New Internet connection' or 'Active Internet connection') and create and assign an instance
        /// to the device's SourceConnection property accordingly.
        /// </summary>
        private void SetConnectionType()
        {
            // Any failure while creating or assigning the connection is swallowed, so the device
            // keeps whatever SourceConnection it had before.
            try
            {
                // Check what type of a connection the user has selected and create an instance accordingly.
                if (m_rtDevice != null)
                {
                    // Both handlers call this on every CheckedChanged, including when a button is
                    // unchecked; the branch reads the current state, so the final result follows
                    // whichever button ends up checked.
                    if (this.rbtNewConn.Checked)
                    {
                        m_rtDevice.SourceConnection = new InternetConnectionAPN();
                    }
                    else if (this.rbtActiveConn.Checked)
                    {
                        m_rtDevice.SourceConnection = new InternetConnectionActive();
                    }
                }
            }
            catch
            {
            }

        }


        /// <summary>
        /// New configuration has been chosen.
        /// </summary>
        private void rbtNewConn_CheckedChanged(object sender, System.EventArgs e)
        {
            this.SetConnectionType();
        }

        /// <summary>
        /// Active configuration has been chosen.
        /// </summary>
        private void rbtActiveConn_CheckedChanged(object sender, System.EventArgs e)
        {
            this.SetConnectionType();
        }

		#endregion

		#region Implementation of IWizardPage

		/// <summary>
		/// Gets an instance of a wizard, that should be started after pressing the Finish button in this wizard.
		/// Return NULL if no wizard should be started next.
		/// </summary>
		public IWizard Wizard
		{
			// The cast assumes SourceConnection is an InternetConnection and m_rtDevice is set;
			// both only hold after SetObjects has found a profile, which applies the currently
			// selected connection type.
			get
			{
				// At this point we already have a new profile so we should effectively only fill
				// in the connection data. The profile type is set automatically depending on the
				// selected device.
				IWizard wizard = null;
				// Check what type of a connection we have.
				ALRINOR.Zeno.GNSS.Realtime.InternetConnection connection = (ALRINOR.Zeno.GNSS.Realtime.InternetConnection)m_rtDevice.SourceConnection;
				// An active connection goes straight to the Internet wizard with the same objects;
				// any other type first goes through the connection type page.
				if (connection.ConnectionType == InternetConnectionType.Active)
				{
					// The connection is an Active connection. The Internet was selected. Create the Internet wizard.
					wizard = new ALRINOR.Zeno.Wizards.Internet.InternetWizard();
					// The full object array is passed on unchanged so later pages can find the
					// same profile and settings.
					wizard.SetObjects(m_arrObjects);
				}
                else
				{
                    // Create an array of all pages that are supported by the wizard.
                    IWizardPage[] arrPages = null;

					// Show the connection type page to select the proper RTCM type
					arrPages = new IWizardPage[] { new ConnectionTypeWizardPage() };

					// Create the proper new profile wizard
					wizard = new Wizard(string.Empty, arrPages, m_arrObjects);
				}

                return wizard;
			}
		}

        /// <summary>
		/// Gets the handle of the window inside this page.
		/// </summary>
		public IntPtr WindowHandle
		{
            get { return pnlPage.Handle; }
		}

        /// <summary>
        /// Set the parente window where page should be drawn.
        /// </summary>
        public Control Parent
        {
            set { pnlPage.Parent = value; }
        }

        /// <summary>
        /// Returns true if this wizard page has a sub wizard.
        /// </summary>
        public bool HasWizard()
        {
            // This page always leads to a sub wizard, built in the Wizard property.
            return true;
        }

        /// <summary>
        /// Set objects of interest that are later used by the wizard
        /// </summary>
        /// <param name="arrObject"></param>
        public void SetObjects(object[] arrObject)
        {
            m_arrObjects = arrObject;
        
    		// Parse the objects to get the keyobjects
		    foreach (object obj in m_arrObjects )
		    {
			    // Only the first realtime profile is used; the break also stops the scan, so a
			    // Settings object placed after the profile is never picked up.
			    if (obj is IRealtimeProfile )
			    {
				    // Get the profile
				    m_rtProfile = (IRealtimeProfile)obj;
                    m_rtDevice = ((IRealtimeProfile)obj).Device;
                    // Apply the currently selected connection type to the device
                    this.SetConnectionType();
                    // We are done
				    break;
			    }

                // Without a Settings entry before the profile, m_settings keeps the empty instance
                // it was created with.
                if (obj is NewProfileWizard.Settings)
                {
                    m_settings = (NewProfileWizard.Settings)obj;
                }		
            }
        }

        /// <summary>
        /// is invoked after receiving the message WM_SHOWWINDOW to activate the passed in window.
        /// </summary>
        public void Activate()
        {
        }

        /// <summary>
        /// is invoked before receiving the WM_HIDEWINDOW message to allow the passed in window 
        /// to store the values, which is entered by the user to the appropriate object.
        /// </summary>
        public bool Deactivate(PageNavigationType eType)
        {
            return true;
        }

        #endregion
    }
}
