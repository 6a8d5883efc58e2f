/*
 * Wizard page on which the user chooses between picking a mountpoint from a list and entering one
 * by hand, and the choice decides which page the follow-up wizard shows. rbtList starts checked
 * and m_bMountptFromSrcTable starts true, so without interaction the list page follows. SetObjects
 * only stores the object array for the next wizard, and Deactivate accepts every navigation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ALRINOR.Zeno.Wizards.Internet
{
	internal class MountpointSourceWizardPage : System.Windows.Forms.Form, IWizardPage	
	{
		private System.ComponentModel.IContainer components;
		private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.RadioButton rbtList;
		private System.Windows.Forms.Label lblMountPtList;
		private System.Windows.Forms.Label lblEnterMountPt;
		private System.Windows.Forms.RadioButton rbtManual;
		private Object[] m_arrObjects = null;

		

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MountpointSourceWizardPage));
			this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
			this.lblEnterMountPt = new System.Windows.Forms.Label();
			this.rbtManual = new System.Windows.Forms.RadioButton();
			this.lblMountPtList = new System.Windows.Forms.Label();
			this.rbtList = new System.Windows.Forms.RadioButton();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlPage
			// 
			resources.ApplyResources(this.pnlPage, "pnlPage");
			this.pnlPage.Controls.Add(this.lblEnterMountPt);
			this.pnlPage.Controls.Add(this.rbtManual);
			this.pnlPage.Controls.Add(this.lblMountPtList);
			this.pnlPage.Controls.Add(this.rbtList);
			this.pnlPage.Controls.Add(this.lblTitle);
			this.pnlPage.Name = "pnlPage";
			// 
			// lblEnterMountPt
			// 
			resources.ApplyResources(this.lblEnterMountPt, "lblEnterMountPt");
			this.lblEnterMountPt.Name = "lblEnterMountPt";
			// 
			// rbtManual
			// 
			resources.ApplyResources(this.rbtManual, "rbtManual");
			this.rbtManual.Name = "rbtManual";
			// 
			// lblMountPtList
			// 
			resources.ApplyResources(this.lblMountPtList, "lblMountPtList");
			this.lblMountPtList.Name = "lblMountPtList";
			// 
			// rbtList
			// 
			this.rbtList.Checked = true;
			resources.ApplyResources(this.rbtList, "rbtList");
			this.rbtList.Name = "rbtList";
			this.rbtList.CheckedChanged += new System.EventHandler(this.rbtList_CheckedChanged);
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// MountpointSourceWizardPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnlPage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "MountpointSourceWizardPage";
			this.pnlPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion


		/// <summary>
		/// Mirrors rbtList; rbtManual has no handler, but both buttons sit in pnlPage, so checking
		/// rbtManual unchecks rbtList and raises its CheckedChanged.
		/// </summary>
		bool						m_bMountptFromSrcTable = true;


		public MountpointSourceWizardPage()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Event Handler: list radio button checked state changed
		/// </summary>
		private void rbtList_CheckedChanged(object sender, System.EventArgs e)
		{
			if( true == rbtList.Checked )
			{
				m_bMountptFromSrcTable = true;
			}
			else
			{
				m_bMountptFromSrcTable = false;
			}
		}
		
		/// <summary>
		/// Wizard to be executed
		/// </summary>
		public IWizard Wizard
		{
			get
			{
				IWizard wizard = null;
				
				// True leads to SelectMountpointWizardPage, false to EnterMountpointWizardPage;
				// each read builds a new wizard with the stored objects.
				if( true == m_bMountptFromSrcTable )
				{
					wizard = new Wizard("", new IWizardPage[]{new SelectMountpointWizardPage()}, m_arrObjects);
				}
				else
				{
					wizard = new Wizard("", new IWizardPage[]{new EnterMountpointWizardPage()}, m_arrObjects);
				}

				return wizard;
			}
		}

		/// <summary>
		/// Page-Handle
		/// </summary>
		public IntPtr WindowHandle
		{
			// Returns the panel's handle, since the host embeds the panel rather than the form.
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
		/// Page has it's own wizard - Query
		/// </summary>
		public bool HasWizard()
		{
			return true;
		}

		/// <summary>
		/// Set objects which inquires are currently being processed-Setter
		/// </summary>
		public void SetObjects(Object[] arrObject)
		{
			this.m_arrObjects = arrObject;
		}

		/// <summary>
		/// Forces the page to Activate its content
		/// </summary>
		public void Activate()
		{
		}

		/// <summary>
		/// Forces the page to Deactivate its content
		/// </summary>
		public bool Deactivate(PageNavigationType eType)
		{
 			return true;
		}
	}
}
