/*
 * Wizard page that collects a SIM PIN, or a PUK and a new PIN when the SIM must be unlocked, for a
 * realtime profile's device. SetObjects must run first: it takes the profile from the shared
 * objects and reads the device, its GSM connection and any stored codes. SetUIProperties then
 * fills the text boxes and sets the unlock check box from the SIM status. Deactivate validates the
 * entries on Next and stores them in PIN and PUK. The Wizard property passes these to the result
 * page at the head of the next wizard.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards;
using ALRINOR.Zeno.UIControls;
using System.Text.RegularExpressions;

namespace ALRINOR.Zeno.Wizards.NewProfile
{

	internal class PinPukCodesWizardPage : System.Windows.Forms.Form, IWizardPage
	{
		private System.ComponentModel.IContainer components;
		private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
		private System.Windows.Forms.Label lblTitle;
		private ALRINOR.Zeno.UIControls.TextBoxEx tbxPinCode;
		private System.Windows.Forms.Label lblPin;
		private ALRINOR.Zeno.UIControls.TextBoxEx tbxPukCode;
		private System.Windows.Forms.Label lblPuk;
		private System.Windows.Forms.CheckBox chbUnlockSim;
		private ALRINOR.Zeno.UIControls.TextBoxEx tbxNewPin;
		private System.Windows.Forms.Label lblNewPin;

		/// <summary>
		/// Hold the codes loaded from a MobilePhone device or accepted in Deactivate, and stay null
		/// until one of those runs.
		/// </summary>
		private String m_unPIN;
		private String m_unPUK;
		private object[] m_arrObjects;

		/// <summary>
		/// Set together by SetObjects, and Wizard dereferences m_rtDevice, so SetObjects must be
		/// called before Wizard is read.
		/// </summary>
		IRealtimeDevice m_rtDevice = null;
		IRealtimeProfile m_rtProfile = null;
		InternalGSMConnection m_internalGSMConn = null;
	

		
#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PinPukCodesWizardPage));
			this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
			this.tbxNewPin = new ALRINOR.Zeno.UIControls.TextBoxEx();
			this.lblNewPin = new System.Windows.Forms.Label();
			this.chbUnlockSim = new System.Windows.Forms.CheckBox();
			this.tbxPukCode = new ALRINOR.Zeno.UIControls.TextBoxEx();
			this.lblPuk = new System.Windows.Forms.Label();
			this.tbxPinCode = new ALRINOR.Zeno.UIControls.TextBoxEx();
			this.lblPin = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlPage
			// 
			resources.ApplyResources(this.pnlPage, "pnlPage");
			this.pnlPage.Controls.Add(this.tbxNewPin);
			this.pnlPage.Controls.Add(this.lblNewPin);
			this.pnlPage.Controls.Add(this.chbUnlockSim);
			this.pnlPage.Controls.Add(this.tbxPukCode);
			this.pnlPage.Controls.Add(this.lblPuk);
			this.pnlPage.Controls.Add(this.tbxPinCode);
			this.pnlPage.Controls.Add(this.lblPin);
			this.pnlPage.Controls.Add(this.lblTitle);
			this.pnlPage.Name = "pnlPage";			
			// 
			// tbxNewPin
			// 
			resources.ApplyResources(this.tbxNewPin, "tbxNewPin");
			this.tbxNewPin.Name = "tbxNewPin";
			// 
			// lblNewPin
			// 
			resources.ApplyResources(this.lblNewPin, "lblNewPin");
			this.lblNewPin.Name = "lblNewPin";
			// 
			// chbUnlockSim
			// 
			resources.ApplyResources(this.chbUnlockSim, "chbUnlockSim");
			this.chbUnlockSim.Name = "chbUnlockSim";
			this.chbUnlockSim.CheckStateChanged += new System.EventHandler(this.chbUnlockSim_CheckStateChanged);
			// 
			// tbxPukCode
			// 
			resources.ApplyResources(this.tbxPukCode, "tbxPukCode");
			this.tbxPukCode.Name = "tbxPukCode";
		
			// 
			// lblPuk
			// 
			resources.ApplyResources(this.lblPuk, "lblPuk");
			this.lblPuk.Name = "lblPuk";
			// 
			// tbxPinCode
			// 
			resources.ApplyResources(this.tbxPinCode, "tbxPinCode");
			this.tbxPinCode.Name = "tbxPinCode";
			
			// 
			// lblPin
			// 
			resources.ApplyResources(this.lblPin, "lblPin");
			this.lblPin.Name = "lblPin";
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// PinPukCodesWizardPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnlPage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "PinPukCodesWizardPage";
			this.pnlPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
#endregion
		public PinPukCodesWizardPage()
		{
			InitializeComponent();
		}

		public bool UnlockSIMCard
		{
			get
			{
				// Read live from the check box, so it follows both the user's toggling and
				// SetUIProperties.
				return chbUnlockSim.Checked;
			}
		}

		public string PIN
		{
			get { return m_unPIN; }
			set { m_unPIN = value; }
		}

		public string PUK
		{
			get { return m_unPUK; }
			set { m_unPUK = value; }
		}

		private void SetUIProperties()
		{
			try
			{
				// A null or malformed stored code fails the check and leaves the text box as it
				// was.
				if(IsValidPIN(PIN))
				{
					tbxPinCode.Text = PIN;
				}
				// UnlockSIMCard is read here before the SIM status below may check the box, so on
				// the first call a stored PUK is only shown if the box was already checked, while
				// a later Activate shows it.
				if(UnlockSIMCard && IsValidPUK(PUK))
				{
					tbxPukCode.Text = PUK;
				}
				// Setting Checked raises CheckStateChanged only when the state actually changes.
				// Checking clears and disables the PIN box filled just above, and unchecking
				// clears the PUK and new PIN boxes. Without a GSM connection the check box is left
				// as it is.
				if(m_internalGSMConn != null)
				{
					if((m_internalGSMConn.SIMStatus == InternalGSMConnection.SIMAuthenticationStatus.SIMLocked) ||
						(m_internalGSMConn.SIMStatus == InternalGSMConnection.SIMAuthenticationStatus.PUKFailed))
					{
						chbUnlockSim.Enabled = true;
						chbUnlockSim.Checked = true;
					}
					else
					{
						chbUnlockSim.Checked = false;
						chbUnlockSim.Enabled = false;
					}
				}             
			}
			catch(Exception ex)
			{
				AppUtilities.LogError(log, ex);
			}
		}

		private bool IsValidPIN(string strPIN)
		{
			bool bValidStatus = false;
			try
			{				
				// Four to eight digits: "1234" and "12345678" pass, while "123" and "123456789"
				// fail. A null string makes Regex.IsMatch throw, and the catch turns that into
				// false.
				string strValidationExpr = @"^\d{4,8}$";
				bValidStatus = Regex.IsMatch(strPIN, strValidationExpr);						
			}
			catch
			{}
			return bValidStatus;
		}

		private bool IsValidPUK(string strPUK)
		{
			bool bValidStatus = false;
			try
			{				
				// Matches any run of digits including the empty string, so callers test for empty
				// text separately.
				string strValidationExpr = @"^\d*$";
				bValidStatus = Regex.IsMatch(strPUK, strValidationExpr);						
			}
			catch
			{}
			return bValidStatus;
		}

		private void chbUnlockSim_CheckStateChanged(object sender, System.EventArgs e)
		{
			try
			{
				bool bEnabled = this.chbUnlockSim.Checked;
			
				lblPuk.Visible = bEnabled;
				tbxPukCode.Visible = bEnabled;
				lblNewPin.Visible = bEnabled;
				tbxNewPin.Visible = bEnabled;
	
				// Unlock mode swaps which codes are entered: the current PIN box is cleared and
				// disabled while the PUK and new PIN boxes show, and leaving it clears those two
				// boxes and re-enables the PIN box.
				if(!bEnabled)
				{
					tbxPukCode.Text = "";
					tbxNewPin.Text = "";
					tbxPinCode.Enabled = true;
				}
				else
				{
					tbxPinCode.Enabled = false;
					tbxPinCode.Text ="";
				}

			}
			catch(Exception ex)
			{
				AppUtilities.LogError(log, ex);
			}
		}

		public IWizard Wizard
		{
			get
			{
				PinPukResultWizardPage pinPukResultWizardPage = new PinPukResultWizardPage();
				pinPukResultWizardPage.UnlockSIMCard = UnlockSIMCard;
				pinPukResultWizardPage.PIN = PIN;
				pinPukResultWizardPage.PUK = PUK;
		
				IWizardPage[] arrWizardPages = null;
				IWizard wizard = null;

                // The result page always comes first, and an internet connection adds the
                // connection-type page after it. Any other connection type than these two leaves
                // arrWizardPages null.
                if (m_rtDevice.SourceConnection is InternetConnection)
                {
                    arrWizardPages = new IWizardPage[2];
                    arrWizardPages[0] = pinPukResultWizardPage;
                    arrWizardPages[1] = new ALRINOR.Zeno.Wizards.Internet.InternetConnectionTypeWizardPage();
                }
                else if (m_rtDevice.SourceConnection is DialUpConnection)
                {
                    ALRINOR.Zeno.Wizards.DialUp.DialUpWizard dialupWizard = new ALRINOR.Zeno.Wizards.DialUp.DialUpWizard(RealtimeSourceConnectionType.DialUp);
                    
                    arrWizardPages = new IWizardPage[dialupWizard.Pages.Length + 1];
                    arrWizardPages[0] = pinPukResultWizardPage;
                    // Copying at index 1 keeps slot 0 for the result page, which is why the array
                    // is one longer than the dial-up pages.
                    dialupWizard.Pages.CopyTo(arrWizardPages, 1);

                }
    
				wizard = new Wizard("", arrWizardPages, m_arrObjects);
                return wizard;

			}
			
		}

		public IntPtr WindowHandle
		{
			get
			{
				return pnlPage.Handle;
			}
		}

		public System.Windows.Forms.Control Parent
		{
			set
			{
				pnlPage.Parent = value;
			}
		}

		public bool HasWizard()
		{
			return true;
		}

		public void SetObjects(object[] arrObject)
		{
			m_arrObjects = arrObject;

			// If several profiles are present, the fields end up taken from the last one.
			foreach(object o in m_arrObjects)
			{
				if(o is IRealtimeProfile)
				{					
					m_rtProfile = o as IRealtimeProfile;
					m_rtDevice = m_rtProfile.Device;
					m_internalGSMConn = m_rtDevice.DeviceConnection as InternalGSMConnection;

					// Stored codes are read only from a MobilePhone device; otherwise PIN and PUK
					// keep their previous values.
					MobilePhone mp = m_rtDevice as MobilePhone;
					if(mp != null)
					{
						this.PIN = mp.PIN;
						this.PUK = mp.PUK;
					} 
				}
			}

			SetUIProperties();
		}

		public void Activate()
		{
			SetUIProperties();
		}

		public bool Deactivate(PageNavigationType eType)
		{
			// Only forward navigation is validated; every other navigation type returns true
			// without storing anything.
			if(eType == PageNavigationType.Next)
			{
				//validation for PIN code
				if(!String.IsNullOrEmpty(tbxPinCode.Text))
				{	
					try
					{
						string strNewPIN = tbxPinCode.Text;
						// The conversion only tests that the text is a number: "12a4" throws and
						// shows the invalid-PIN message, while "12" converts but fails IsValidPIN
						// and shows the digit-count message.
						UInt32 unTest = System.Convert.ToUInt32(strNewPIN);

						if(!IsValidPIN(strNewPIN))
						{
							System.Windows.Forms.MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.PINDigits, ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings,MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
							return false;
						}

						this.PIN = strNewPIN;
					}
					catch(Exception)
					{
						System.Windows.Forms.MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgEnterValidPinCode, ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings,MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
						return false;
					}	
				}
				else if(!UnlockSIMCard)
				{
					// An empty PIN box is accepted only in unlock mode, where that box is disabled
					// and cleared and the new PIN is checked instead.
					System.Windows.Forms.MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgEnterValidPinCode, ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings,MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
					return false;
				}

				if(UnlockSIMCard)
				{
					//validation for PUK and new PIN code
					if(!String.IsNullOrEmpty(tbxPukCode.Text))
					{	
						string strPUK = tbxPukCode.Text;
						if(!IsValidPUK(strPUK))
						{
							System.Windows.Forms.MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgEnterValidPukCode, ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings,MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
							return false;
						}

						this.PUK = strPUK;
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgEnterValidPukCode, ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings,MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
						return false;
					}
					
					if(!String.IsNullOrEmpty(tbxNewPin.Text))
					{					
						try
						{
							string strNewPIN = tbxNewPin.Text;
							UInt32 unTest = System.Convert.ToUInt32(strNewPIN);
							if(!IsValidPIN(strNewPIN))
							{
								System.Windows.Forms.MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.PINDigits, ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings,MessageBoxButtons.OK,
									MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
								return false;
							}
							// The new PIN replaces PIN, so after unlocking the result page
							// receives the new code as the PIN.
							this.PIN = strNewPIN;
						}
						catch(Exception)
						{
							System.Windows.Forms.MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgEnterValidPinCode, ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings,MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
							return false;
						}	
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgEnterValidPinCode, ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings,MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
						return false;
					}
				}

			}
			return true;
		}

		/// <summary>
		/// Being static, the logger is initialised before any instance's catch block writes through
		/// it.
		/// </summary>
		private static readonly log4net.ILog log =
			log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
	}

}
