using System;
using System.Windows.Forms;
using ALRINOR.Zeno.UIControls ;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Devices;
using ALRINOR.Zeno.Wizards.NewProfile;

namespace ALRINOR.Zeno.Wizards.Internet
{
	/// <summary>
	/// Wizard page for choosing GSM or CDMA; on Next it writes the choice to the profile's mobile
	/// phone and then routes to the PIN page or the connection type page.
	/// </summary>
	internal class MobileNetworkTypeWizardPage : FormEx, IWizardPage
	{
		#region Private member variables

		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.MainMenu mainMenu1;
		private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
		private System.Windows.Forms.Label lblTitle;

		/// <summary>
		/// Replaced by the settings object from SetObjects when the array holds one; otherwise this
		/// default instance is what Deactivate reads.
		/// </summary>
		private NewProfileWizard.Settings m_settings = new NewProfileWizard.Settings();
		private System.Windows.Forms.RadioButton rbtCdma;
		private System.Windows.Forms.RadioButton rbtGsm;
		private Object[] m_arrObjects = null;
		private IRealtimeProfile m_rtProfile = null;	


		#endregion Private member variables

		
		#region Construction & Destruction
	
		/// <summary>
		/// Public constructor.
		/// </summary>

		public MobileNetworkTypeWizardPage()
		{
			InitializeComponent();

			rbtGsm.Checked = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
        
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MobileNetworkTypeWizardPage));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
			this.rbtCdma = new System.Windows.Forms.RadioButton();
			this.rbtGsm = new System.Windows.Forms.RadioButton();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlPage
			// 
			resources.ApplyResources(this.pnlPage, "pnlPage");
			this.pnlPage.Controls.Add(this.rbtCdma);
			this.pnlPage.Controls.Add(this.rbtGsm);
			this.pnlPage.Controls.Add(this.lblTitle);
			this.pnlPage.Name = "pnlPage";
			// 
			// rbtCdma
			// 
			resources.ApplyResources(this.rbtCdma, "rbtCdma");
			this.rbtCdma.Name = "rbtCdma";
			// 
			// rbtGsm
			// 
			resources.ApplyResources(this.rbtGsm, "rbtGsm");
			this.rbtGsm.Name = "rbtGsm";
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// MobileNetworkTypeWizardPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnlPage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Menu = this.mainMenu1;
			this.Name = "MobileNetworkTypeWizardPage"; 
			this.pnlPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion Designer generated code

		#region Public properties

		/// <summary>
		/// Wizard to be executed.
		/// </summary>
		public IWizard Wizard
		{
			get
			{
				IWizard wizard = null;
			
				// The PIN query can take a while, so the wait cursor is shown and the old cursor
				// is restored in finally, even when the query throws.
				Cursor oldCursor = Cursor.Current;

				try
				{
					Cursor.Current = Cursors.WaitCursor;

					IWizardPage[] pages = null;

					//Check whether a PIN code is required (if applicable)
					IMobilePhone mobilePhone = m_rtProfile.Device as IMobilePhone;

					bool isPinRequired = false;
					// The PIN is only asked about when the device is not manual CDMA and is on an
					// internal GSM connection; every other case goes straight to the connection
					// type page.
					if ((mobilePhone.DeviceType != RealtimeDeviceType.ManualCdma) &&
						(m_rtProfile.Device.DeviceConnection is InternalGSMConnection))
					{
						isPinRequired = ((InternalGSMConnection)m_rtProfile.Device.DeviceConnection).IsPINRequired();
					}

					if (isPinRequired == true)
					{				
						pages = new IWizardPage[] { new PinPukCodesWizardPage() };
					}
					else
					{
						pages = new IWizardPage[] { new InternetConnectionTypeWizardPage() };				
					}
					
					// Any exception before this line is swallowed by the empty catch, and the
					// getter then returns null instead of a wizard.
					wizard = new Wizard("", pages, m_arrObjects);
				}
				catch
				{
					
				}
				finally
				{
					Cursor.Current = oldCursor;
				}

				return wizard;
			}
		}

		#region IWizardPage

		/// <summary>
		/// Page-Handle
		/// </summary>
		public IntPtr WindowHandle
		{
			get{ return this.pnlPage.Handle; }
		}
	
		/// <summary>
		/// Parent-Setter
		/// </summary>
		public Control Parent
		{
			set{ this.pnlPage.Parent = value; }
		}

		/// <summary>
		/// Forces the page to Activate its content
		/// </summary>
		public void Activate()
		{
		}

		/// <summary>
		/// Page has it's own wizard - Query
		/// </summary>
		public bool HasWizard()
		{
			return true;
		}

		/// <summary>
		/// Set objects which inquries are currently being processed-Setter
		/// </summary>
		public void SetObjects(Object[] arrObject)
		{
			// The last IRealtimeProfile and the last Settings in the array win. A null array
			// throws here.
			this.m_arrObjects = arrObject;

			//loop through the passed in array
			foreach(Object obj in this.m_arrObjects)
			{
				if (obj is IRealtimeProfile)
				{
					m_rtProfile = obj as IRealtimeProfile;
				}
			
				if (obj is NewProfileWizard.Settings)
				{
					m_settings = (NewProfileWizard.Settings)obj;
				}
			}
		}

		/// <summary>
		/// Forces the page to Deactivate its content
		/// </summary>
		public bool Deactivate(PageNavigationType eType)
		{
			// Assign the correct device type
			if (eType == PageNavigationType.Next)
			{
				// The device type is only written for Internet source connections, and only on
				// Next, so Back leaves the phone's current type unchanged.
				if (m_settings.SourceConnectionType == RealtimeSourceConnectionType.Internet)
				{
					// This assumes SetObjects supplied a profile whose device implements
					// IMobilePhone.
					IMobilePhone mobilePhone = m_rtProfile.Device as IMobilePhone;

					//Assign the device type
					mobilePhone.DeviceType = rbtGsm.Checked ? RealtimeDeviceType.ManualGsm : RealtimeDeviceType.ManualCdma;

				}
			}

			return true;
		}


		#endregion

		#endregion Public properties
	}
}
