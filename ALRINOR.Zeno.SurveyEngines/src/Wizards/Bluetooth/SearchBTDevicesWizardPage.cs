/*
 * Wizard page form whose panel, not the form itself, is embedded by a host. It shows only a title
 * and a message and accepts every navigation. The objects given to SetObjects are handed on to a
 * one-page wizard built around BTDevicesWizardPage.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS;

namespace ALRINOR.Zeno.Wizards.Bluetooth
{
	internal class SearchBTDevicesWizardPage : System.Windows.Forms.Form, IWizardPage
	{
		private const int c_nMaxDevices = 5;

		private System.ComponentModel.IContainer components;
		private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblMsg;

		private object[] m_arrObjects;
		#region Windows Form Designer generated code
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
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchBTDevicesWizardPage));
			this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
			this.lblMsg = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlPage
			// 
			this.pnlPage.Controls.Add(this.lblMsg);
			this.pnlPage.Controls.Add(this.lblTitle);
			resources.ApplyResources(this.pnlPage, "pnlPage");
			this.pnlPage.Name = "pnlPage";
			// 
			// lblMsg
			// 
			resources.ApplyResources(this.lblMsg, "lblMsg");
			this.lblMsg.Name = "lblMsg";
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// SearchBTDevicesWizardPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnlPage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "SearchBTDevicesWizardPage";
			this.pnlPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public SearchBTDevicesWizardPage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region IWizardPage interface members

		public IWizard Wizard
		{
			get
			{
				BTDevicesWizardPage wizardPage = new BTDevicesWizardPage();

				IWizardPage[] pages = new IWizardPage[] { wizardPage };
				// A new wizard and page are built on every read, and m_arrObjects is null unless
				// SetObjects ran first.
				return new Wizard("", pages, m_arrObjects);
			}
		}

		public IntPtr WindowHandle
		{
			get
			{
				// The host works with the panel's handle, matching the Parent setter below, which
				// moves the panel into the host's control.
				return pnlPage.Handle;
			}
		}

		public Control Parent
		{
			set
			{
				this.pnlPage.Parent = value;
			}
		}

		public bool HasWizard()
		{
			return true;
		}

		public void SetObjects(object[] arrObject)
		{
			m_arrObjects = arrObject;
		}


		public void Activate()
		{
		}

		public bool Deactivate(PageNavigationType eType)
		{
			return true;
		}

		#endregion
	}
}
