/*
 * Wizard page that lists the dial-up stations whose connection type matches the device's source
 * connection, lets the user add, edit or delete them, and stores the chosen one on that
 * connection. SetObjects takes the realtime profile from the object array, gives the device a
 * DialUpConnection if it has no source connection, records the connection type, keeps the
 * connection under its concrete type, and fills the list from the engine's station manager. The
 * button handlers change the manager and the list together, and the list's selection feeds
 * m_dialUpStation. Deactivate on Next needs a selection, writes it to the kept connection and
 * saves the manager. The buttons, Wizard and Deactivate depend on state that SetObjects sets, so
 * it must run first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards.RTKCorrection;
using ALRINOR.Zeno.Wizards.Internet;

namespace ALRINOR.Zeno.Wizards.DialUp
{
	internal class DialUpStationsWizardPage : System.Windows.Forms.Form, IWizardPage
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Object array received in SetObjects, handed unchanged to the follow-up wizard so the
		/// next page sees the same profile.
		/// </summary>
		private object[]								m_arrObjects = null;
		private IRealtimeProfile						m_rtProfile = null;

		/// <summary>
		/// Station currently selected in the list, or null; Deactivate refuses Next while it is
		/// null.
		/// </summary>
		private DialUpStation							m_dialUpStation = null;
		/// <summary>
		/// SetObjects sets at most one of this and m_internetConnDialup, and Deactivate writes the
		/// station into whichever is set.
		/// </summary>
		private DialUpConnection						m_DialUpConnection = null;
		private DialUpStationManager					m_DialUpStationManager = null;
		private InternetConnectionDialUp				m_internetConnDialup = null;
		/// <summary>
		/// Filters the station list, is stamped on new stations and picks the follow-up page;
		/// SetObjects overwrites it from the device, replacing any value given through
		/// SourceConnectionType.
		/// </summary>
		private RealtimeSourceConnectionType			m_eSourceConnectionType;

		private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblStations;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.ListBox lbxStations;

		
		#region Construction & Destruction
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
        
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialUpStationsWizardPage));
			this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
			this.lbxStations = new System.Windows.Forms.ListBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.lblStations = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlPage
			// 
			resources.ApplyResources(this.pnlPage, "pnlPage");
			this.pnlPage.Controls.Add(this.lbxStations);
			this.pnlPage.Controls.Add(this.btnDelete);
			this.pnlPage.Controls.Add(this.btnEdit);
			this.pnlPage.Controls.Add(this.btnNew);
			this.pnlPage.Controls.Add(this.lblStations);
			this.pnlPage.Controls.Add(this.lblTitle);
			this.pnlPage.Name = "pnlPage";
			// 
			// lbxStations
			// 
			resources.ApplyResources(this.lbxStations, "lbxStations");
			this.lbxStations.Name = "lbxStations";
			this.lbxStations.SelectedIndexChanged += new System.EventHandler(this.lbxStations_SelectedIndexChanged);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnEdit
			// 
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Name = "btnNew";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// lblStations
			// 
			resources.ApplyResources(this.lblStations, "lblStations");
			this.lblStations.Name = "lblStations";
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// DialUpStationsWizardPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnlPage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "DialUpStationsWizardPage";
			this.pnlPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion


		#region Construction
		public DialUpStationsWizardPage()
		{
			InitializeComponent();
		}
		#endregion



		#region Public Properties

		public RealtimeSourceConnectionType SourceConnectionType
		{
			get { return m_eSourceConnectionType; }
			set { m_eSourceConnectionType = value; }
		}


		#endregion


		#region Private Mothods

		/// <summary>
		/// Rebuilds the list from the manager, keeping only stations of m_eSourceConnectionType,
		/// then selects the first, which raises SelectedIndexChanged and sets m_dialUpStation.
		/// Example: three stations held, two of matching type, so the list shows those two with the
		/// first selected. On an exception the list stays as far as it got.
		/// </summary>
		private void LoadDialUpStations()
		{
			try
			{
				m_DialUpStationManager = GNSSMeasurementEngine.DialUpStationManager;

				lbxStations.Items.Clear();
				for(int i = 0; i < m_DialUpStationManager.Count; i++)
				{
					DialUpStation station = m_DialUpStationManager[i];

					if ( station.ConnectionType == m_eSourceConnectionType )
					{
						lbxStations.Items.Add(station);
					}
				}

				if (lbxStations.Items.Count > 0)
				{
					lbxStations.SelectedIndex = 0;
				}
			}
			catch(Exception ex)
			{
				ex.ToString();	// dummy statement for FxCOP 
				return;
			}
		}

		#endregion


		#region Events handler


		/// <summary>
		/// Builds a blank station set to the current connection type and edits it in the details
		/// dialog; only on OK is it added to both manager and list, so Cancel discards it.
		/// </summary>
		private void btnNew_Click(object sender, System.EventArgs e)
		{
			try
			{
				DialUpStationDetailsWizardPage wizardPage = new DialUpStationDetailsWizardPage(PageOpenMode.New);
				ALRINOR.Zeno.Forms.EditPropertiesWizardDialog dlg = new ALRINOR.Zeno.Forms.EditPropertiesWizardDialog(wizardPage); 

				dlg.Text = Resource.DialupStationProperties;

				DialUpStation station = new DialUpStation();

				//initialize the connection type
				station.ConnectionType = m_eSourceConnectionType;

				wizardPage.Station = station;

				// Relies on m_rtProfile from SetObjects; if it is missing the exception is caught
				// and no dialog runs.
				wizardPage.DeviceConnectionType = m_rtProfile.Device.DeviceConnection.Type;

				if (dlg.Run() == DialogResult.OK)
				{
					m_DialUpStationManager.AddStation(station);
					lbxStations.Items.Add(station);
				}
			}
			catch(Exception ex)
			{
				ex.ToString();	// dummy statement for FxCOP 
				return;
			}
		}


		/// <summary>
		/// Edits a clone so Cancel leaves the listed station untouched; on OK the clone takes the
		/// original's place in the list and in the manager under the original ID.
		/// </summary>
		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (lbxStations.SelectedIndex < 0)
					return;

				DialUpStation selectedStation = lbxStations.SelectedItem as DialUpStation;
				
				DialUpStation clonedStation = selectedStation.Clone() as DialUpStation;

				DialUpStationDetailsWizardPage wizardPage = new DialUpStationDetailsWizardPage(PageOpenMode.Edit);

				wizardPage.Station = clonedStation;

				wizardPage.DeviceConnectionType = m_rtProfile.Device.DeviceConnection.Type;

				ALRINOR.Zeno.Forms.EditPropertiesWizardDialog dlg = new ALRINOR.Zeno.Forms.EditPropertiesWizardDialog(wizardPage); 

				dlg.Text = Resource.DialupStationProperties;


				if (dlg.Run() == DialogResult.OK)
				{
					// Reinserting at the same index keeps list order, and selecting the clone
					// makes m_dialUpStation refer to the edited object, not the replaced one.
					int index = lbxStations.SelectedIndex;
					lbxStations.Items.RemoveAt(index);
					lbxStations.Items.Insert(index, clonedStation);
					lbxStations.SelectedItem = clonedStation;

					m_DialUpStationManager.UpdateStation(selectedStation.ID, clonedStation);
				}				
			}
			catch(Exception ex)
			{
				ex.ToString();	// dummy statement for FxCOP 
				return;
			}
		}

		
		/// <summary>
		/// Removes by ID from the manager, then from the list, then re-reads the selection; if
		/// nothing is selected afterwards m_dialUpStation becomes null and Next is refused until
		/// another station is picked.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (lbxStations.SelectedIndex < 0)
					return;

				DialUpStation selectedStation = lbxStations.SelectedItem as DialUpStation;

				m_DialUpStationManager.RemoveStation(selectedStation.ID);

				lbxStations.Items.Remove(selectedStation);
				m_dialUpStation = lbxStations.SelectedItem as DialUpStation;
			}
			catch(Exception ex)
			{
				ex.ToString();	// dummy statement for FxCOP 
				return;
			}
		}

		/// <summary>
		/// An index of -1 means nothing is selected, which clears m_dialUpStation.
		/// </summary>
		private void lbxStations_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (lbxStations.SelectedIndex >= 0)
				{
					m_dialUpStation = lbxStations.SelectedItem as DialUpStation;
				}
				else
				{
					m_dialUpStation = null;
				}
			}
			catch(Exception ex)
			{
				ex.ToString();	// dummy statement for FxCOP 
				return;
			}
		}


		#endregion


		#region IWizardPage 

		/// <summary>
		/// Internet leads to InternetConnectionSettingsWizardPage, RTKCorrectionDirectRN to
		/// RTKDataFormatWizardPage; any other type yields null although HasWizard returns true.
		/// </summary>
		public IWizard Wizard
		{
			get
			{
				IWizard wizard = null;
				
				if (this.m_eSourceConnectionType == RealtimeSourceConnectionType.Internet)
				{
					wizard = new Wizard("", new IWizardPage[]{new InternetConnectionSettingsWizardPage()}, m_arrObjects);
				}
				else if (m_eSourceConnectionType == RealtimeSourceConnectionType.RTKCorrectionDirectRN)
				{
					wizard = new Wizard("", new IWizardPage[]{new RTKDataFormatWizardPage()}, m_arrObjects);
				}

				return wizard;
			}
		}

		/// <summary>
		/// Returns the panel's handle, not the form's, and Parent below reparents only the panel,
		/// so the host embeds the panel.
		/// </summary>
		public IntPtr WindowHandle
		{
			get{ return this.pnlPage.Handle; }
		}
	
		public Control Parent
		{
			set{ this.pnlPage.Parent = value; }
		}

		public bool HasWizard()
		{
			return true;
		}

		/// <summary>
		/// With several profiles in the array the last one wins, and the station list is reloaded
		/// only after the loop has fixed the connection type.
		/// </summary>
		public void SetObjects(Object[] arrObject)
		{
			this.m_arrObjects = arrObject;

			foreach(Object obj in this.m_arrObjects)
			{
				if (obj is IRealtimeProfile)
				{
					m_rtProfile = (IRealtimeProfile)obj;

					IRealtimeDevice currentDevice = this.m_rtProfile.Device;

					if (currentDevice.SourceConnection == null)
					{
						currentDevice.SourceConnection = new DialUpConnection();
					}
					
					this.m_eSourceConnectionType = currentDevice.SourceConnection.Type;

					//if device source connection is a dialup internet connection or staic dialup
					if (currentDevice.SourceConnection is InternetConnectionDialUp)
					{
						m_internetConnDialup = (InternetConnectionDialUp)currentDevice.SourceConnection;
					}
					else if (currentDevice.SourceConnection is DialUpConnection)
					{
						m_DialUpConnection = (DialUpConnection)currentDevice.SourceConnection;
					}
				}
			}

			// load the dial-up stations
			LoadDialUpStations();
		}

		public void Activate()
		{
		}

		/// <summary>
		/// Back and other navigation return true at once; on Next a missing selection shows a
		/// message and keeps the page, otherwise the station becomes the AccessPoint or
		/// ReferenceStation of the kept connection.
		/// </summary>
		public bool Deactivate(PageNavigationType eType)
		{
			if (eType == PageNavigationType.Next)
			{
				if (m_dialUpStation == null)
				{
					MessageBox.Show(	Resource.MsgSelectDialupStation,
						Resource.CapGNSSSettings,
						MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation,
						MessageBoxDefaultButton.Button1);

					return false;
				}

				//persist the selected station name in profile
				if (m_internetConnDialup != null)
				{
					m_internetConnDialup.AccessPoint = m_dialUpStation;
				}					
				
				if (m_DialUpConnection != null)
				{
					m_DialUpConnection.ReferenceStation = m_dialUpStation;
				}

				// Save all the DialUpStation when and only when user select next, incase of cancel those pre entered values should not get saved
				m_DialUpStationManager.Save();
			}
			return true;
		}

		#endregion

	}
}
