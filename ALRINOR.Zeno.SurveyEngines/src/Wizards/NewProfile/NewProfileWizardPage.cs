/*
 * First page of the new-profile wizard. It edits the realtime profile's name and description and
 * records whether the profile's source connection is Internet, dial-up or radio. SetObjects takes
 * the profile and the shared NewProfileWizard.Settings from the objects array and fills the
 * controls from them. From then on, the text boxes write straight into the profile and the radio
 * buttons into the settings. On Next, Deactivate checks the name, gives Internet and dial-up
 * profiles a MobilePhone device with the matching source connection and disconnects the RTK
 * source; Wizard then picks the next page from the source type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using log4net;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.Wizards.NewProfile
{
/// <summary>
/// Shown by moving pnlPage into the wizard host; WindowHandle exposes that panel's handle.
/// </summary>
internal class NewProfileWizardPage : Form, IWizardPage
{
    #region Private Constant Fields
    #endregion

    #region Privaate Read-Only Fields

    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    #endregion

    #region Private Fields

    private System.ComponentModel.IContainer components;

    // Designer controls
    private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
    private System.Windows.Forms.Label lblNameProfile;
    private ALRINOR.Zeno.UIControls.TextBoxEx tbxProfileName;
    private ALRINOR.Zeno.UIControls.TextBoxEx tbxDescription;
    private System.Windows.Forms.Label lblDesc;
    private System.Windows.Forms.Panel pnlConnType;
    private System.Windows.Forms.RadioButton rbtRadio;
    private System.Windows.Forms.RadioButton rbtDialup;
    private System.Windows.Forms.RadioButton rbtInternet;
    private System.Windows.Forms.Label lblConnType;

    
    /// <summary>
    /// Shared objects from SetObjects; passed on to the wizard that Wizard returns.
    /// </summary>
    private object[] m_arrObjects;
    /// <summary>
    /// Null until SetObjects finds a profile; the text-change handlers and Deactivate use it
    /// directly.
    /// </summary>
    private ALRINOR.Zeno.GNSS.Realtime.IRealtimeProfile m_rtProfile;
   
    // settings object holds info regarding connection details
    private NewProfileWizard.Settings m_settings;

    #endregion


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


    #region InitialiseComponent

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProfileWizardPage));
      this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
      this.lblConnType = new System.Windows.Forms.Label();
      this.pnlConnType = new System.Windows.Forms.Panel();
      this.rbtRadio = new System.Windows.Forms.RadioButton();
      this.rbtDialup = new System.Windows.Forms.RadioButton();
      this.rbtInternet = new System.Windows.Forms.RadioButton();
      this.tbxDescription = new ALRINOR.Zeno.UIControls.TextBoxEx();
      this.lblDesc = new System.Windows.Forms.Label();
      this.tbxProfileName = new ALRINOR.Zeno.UIControls.TextBoxEx();
      this.lblNameProfile = new System.Windows.Forms.Label();
      this.pnlPage.SuspendLayout();
      this.pnlConnType.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlPage
      // 
      resources.ApplyResources(this.pnlPage, "pnlPage");
      this.pnlPage.Controls.Add(this.lblConnType);
      this.pnlPage.Controls.Add(this.pnlConnType);
      this.pnlPage.Controls.Add(this.tbxDescription);
      this.pnlPage.Controls.Add(this.lblDesc);
      this.pnlPage.Controls.Add(this.tbxProfileName);
      this.pnlPage.Controls.Add(this.lblNameProfile);
      this.pnlPage.Name = "pnlPage";
      // 
      // lblConnType
      // 
      resources.ApplyResources(this.lblConnType, "lblConnType");
      this.lblConnType.Name = "lblConnType";
      // 
      // pnlConnType
      // 
      resources.ApplyResources(this.pnlConnType, "pnlConnType");
      this.pnlConnType.Controls.Add(this.rbtRadio);
      this.pnlConnType.Controls.Add(this.rbtDialup);
      this.pnlConnType.Controls.Add(this.rbtInternet);
      this.pnlConnType.Name = "pnlConnType";
      this.pnlConnType.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlConnType_Paint);
      this.pnlConnType.Resize += new System.EventHandler(this.pnlConnType_Resize);
      // 
      // rbtRadio
      // 
      resources.ApplyResources(this.rbtRadio, "rbtRadio");
      this.rbtRadio.Name = "rbtRadio";
      this.rbtRadio.CheckedChanged += new System.EventHandler(this.rbtRadio_CheckedChanged);
      // 
      // rbtDialup
      // 
      resources.ApplyResources(this.rbtDialup, "rbtDialup");
      this.rbtDialup.Name = "rbtDialup";
      this.rbtDialup.CheckedChanged += new System.EventHandler(this.rbtDialup_CheckedChanged);
      // 
      // rbtInternet
      // 
      resources.ApplyResources(this.rbtInternet, "rbtInternet");
      this.rbtInternet.Name = "rbtInternet";
      this.rbtInternet.CheckedChanged += new System.EventHandler(this.rbtInternet_CheckedChanged);
      // 
      // tbxDescription
      // 
      resources.ApplyResources(this.tbxDescription, "tbxDescription");
      this.tbxDescription.Name = "tbxDescription";
      this.tbxDescription.TextChanged += new System.EventHandler(this.tbxDescription_TextChanged);
      // 
      // lblDesc
      // 
      resources.ApplyResources(this.lblDesc, "lblDesc");
      this.lblDesc.Name = "lblDesc";
      // 
      // tbxProfileName
      // 
      resources.ApplyResources(this.tbxProfileName, "tbxProfileName");
      this.tbxProfileName.Name = "tbxProfileName";
      this.tbxProfileName.TextChanged += new System.EventHandler(this.tbxProfileName_TextChanged);
      // 
      // lblNameProfile
      // 
      resources.ApplyResources(this.lblNameProfile, "lblNameProfile");
      this.lblNameProfile.Name = "lblNameProfile";
      // 
      // NewProfileWizardPage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.pnlPage);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "NewProfileWizardPage";
      this.pnlPage.ResumeLayout(false);
      this.pnlConnType.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// Ctor
    /// </summary>
    public NewProfileWizardPage()
    {
        InitializeComponent();
    }

    #region Tab UI Event Handlers
    /// <summary>
    /// Keeps m_rtProfile.Name in step with the text box, so Deactivate checks the profile's value
    /// rather than the control's. Needs m_rtProfile set by SetObjects first.
    /// </summary>
    private void tbxProfileName_TextChanged(object sender, System.EventArgs e)
    {
        m_rtProfile.Name = tbxProfileName.Text;
    }

    private void tbxDescription_TextChanged(object sender, System.EventArgs e)
    {
        m_rtProfile.Description = tbxDescription.Text;
    }

    /// <summary>
    /// Only the newly checked button records its type; the event from the button being unchecked is
    /// ignored.
    /// </summary>
    private void rbtInternet_CheckedChanged(object sender, System.EventArgs e)
    {
        if (rbtInternet.Checked)
            m_settings.SourceConnectionType = ALRINOR.Zeno.GNSS.Realtime.RealtimeSourceConnectionType.Internet;
    }

    private void rbtDialup_CheckedChanged(object sender, System.EventArgs e)
    {
        if (rbtDialup.Checked)
            m_settings.SourceConnectionType = ALRINOR.Zeno.GNSS.Realtime.RealtimeSourceConnectionType.DialUpInternet;
    }

    private void rbtRadio_CheckedChanged(object sender, System.EventArgs e)
    {
        if (rbtRadio.Checked)
            m_settings.SourceConnectionType = ALRINOR.Zeno.GNSS.Realtime.RealtimeSourceConnectionType.Radio;
    }

    /// <summary>
    /// Draws a 1-pixel black frame just inside the panel. DrawRectangle covers one pixel past width
    /// and height, so both are reduced by 1: a 200x100 panel gives Rectangle(0,0,199,99), touching
    /// columns 0 to 199 and rows 0 to 99. Exceptions are ignored.
    /// </summary>
    private void pnlConnType_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
        try
        {
            // Draws a border around nudge panel where width = 1
            int penWidthFlag = 1;
            Rectangle panelRect = new Rectangle(0, 0, pnlConnType.Width - penWidthFlag, pnlConnType.Height - penWidthFlag);
            Pen myPen = new Pen(Color.Black, penWidthFlag);
            e.Graphics.DrawRectangle(myPen, panelRect);
        }
        catch (Exception)
        {
            // Do nothing
        }
    }

    /// <summary>
    /// Forces a full repaint after resizing, so the frame is drawn at the new edges instead of
    /// keeping the old border lines.
    /// </summary>
    private void pnlConnType_Resize(object sender, System.EventArgs e)
    {
        try
        {
            pnlConnType.Invalidate();
        }
        catch{}
    }
    #endregion

    #region IWizardPage Implementation

    /// <summary>
    /// Wraps one page for the chosen source type in a new untitled wizard: Internet leads to the
    /// internet connection selection, dial-up to ConnectionTypeWizardPage, and radio to the radio
    /// selection page. Each read creates a new page instance.
    /// </summary>
    public IWizard Wizard
    {
        get
        {
            IWizardPage[] Pages = null;

            if (m_settings.SourceConnectionType == ALRINOR.Zeno.GNSS.Realtime.RealtimeSourceConnectionType.Internet)
            {
                Pages = new IWizardPage[] { new ALRINOR.Zeno.Wizards.Internet.InternetConnectionSelectWizardPage() };
            }
            else if (m_settings.SourceConnectionType == ALRINOR.Zeno.GNSS.Realtime.RealtimeSourceConnectionType.DialUpInternet)
            {
                Pages = new IWizardPage[] { new ConnectionTypeWizardPage() };
            }
            else if (m_settings.SourceConnectionType == ALRINOR.Zeno.GNSS.Realtime.RealtimeSourceConnectionType.Radio)
            {
                Pages = new IWizardPage[] { new ALRINOR.Zeno.Wizards.RadioWizard.RadioSelectionWizardPage() };
            }

            return new Wizard("", Pages, m_arrObjects);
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

    public void Activate()
    {            
    }

    public bool HasWizard()
    {
        return true;
    }

    /// <summary>
    /// Copying the profile's name and description into the text boxes may fire their TextChanged
    /// handlers, which write the same values back into the profile already assigned. Checking the
    /// radio button for the stored source type fires its handler, which stores that value again.
    /// </summary>
    public void SetObjects(object[] arrObject)
    {
        m_arrObjects = arrObject;
        foreach (object obj in m_arrObjects)
        {
            if (obj is ALRINOR.Zeno.GNSS.Realtime.IRealtimeProfile)
            {
                m_rtProfile = (ALRINOR.Zeno.GNSS.Realtime.IRealtimeProfile)obj;
                tbxProfileName.Text = m_rtProfile.Name;
                tbxDescription.Text = m_rtProfile.Description;
            }
            else if (obj is NewProfileWizard.Settings)
            {
                m_settings = (NewProfileWizard.Settings)obj;
                switch (m_settings.SourceConnectionType)
                {
                    case ALRINOR.Zeno.GNSS.Realtime.RealtimeSourceConnectionType.Internet:
                        rbtInternet.Checked = true;
                        break;
                    case ALRINOR.Zeno.GNSS.Realtime.RealtimeSourceConnectionType.DialUpInternet:
                        rbtDialup.Checked = true;
                        break;
                    case ALRINOR.Zeno.GNSS.Realtime.RealtimeSourceConnectionType.Radio:
                        rbtRadio.Checked = true;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns false after a warning, keeping the user on this page, when the name is empty or the
    /// name and ID pair already exists. Navigation other than Next skips all checks. Exceptions are
    /// logged, and navigation still goes ahead.
    /// </summary>
    public bool Deactivate(PageNavigationType eType)
    {
        Cursor cur = Cursor.Current;
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            // if profile name is empty
            if (eType == PageNavigationType.Next)
            {
                // Read from the profile rather than from the text box; the two match through
                // tbxProfileName_TextChanged.
                string profileName = m_rtProfile.Name;

                if( string.IsNullOrEmpty(profileName) ) 
                {
                  MessageBox.Show( Resource.MsgProfileNameRequired, Resource.CapGNSSSettings,
                                   MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                   MessageBoxDefaultButton.Button1);
                  return false;
                }

                // If profile with same name and ID exists
                if (ALRINOR.Zeno.GNSS.GNSSMeasurementEngine.ProfileManager.ProfileExists(m_rtProfile.ID, profileName))
                {
                  MessageBox.Show( Resource.MsgProfileExists, Resource.CapGNSSSettings,
                                   MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                   MessageBoxDefaultButton.Button1);

                  return false;
                }
                
                // Internet and dial-up sources get a new MobilePhone device on every Next that
                // passes the checks, replacing any earlier device; a radio source leaves the
                // device as it is.
                switch (m_settings.SourceConnectionType)
                {
                    case ALRINOR.Zeno.GNSS.Realtime.RealtimeSourceConnectionType.Internet:
                        m_rtProfile.Device = new ALRINOR.Zeno.GNSS.Realtime.MobilePhone();
                        m_rtProfile.Device.SourceConnection = new ALRINOR.Zeno.GNSS.Realtime.InternetConnectionAPN();
                        break;
                    case ALRINOR.Zeno.GNSS.Realtime.RealtimeSourceConnectionType.DialUpInternet:
                        m_rtProfile.Device = new ALRINOR.Zeno.GNSS.Realtime.MobilePhone();
                        m_rtProfile.Device.SourceConnection = new ALRINOR.Zeno.GNSS.Realtime.DialUpConnection();
                        break;
                }

				// Runs on every Next that passes the checks, whatever the source type.
				ALRINOR.Zeno.GNSS.GNSSMeasurementEngine.DisconnectRTKSource();

            }
        }
        catch (Exception ex)
        {
            ALRINOR.Zeno.GNSS.AppUtilities.LogError(log, ex);
        }
        finally
        {
            Cursor.Current = cur;
        }
        return true;
    }
    #endregion
}
}
