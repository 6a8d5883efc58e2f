/*
 * Modal dialog that searches for external antennas over Bluetooth or a serial cable and connects
 * to the one the user picks. A search runs SearchAntenna on a worker thread, which subscribes to
 * AntennaManager's found and status events. These events arrive off the UI thread and are
 * marshalled back with Invoke to add list items and update labels. ToggleSearchStatus both starts
 * and stops a search, and m_eConnType picks the tab, list and spinner it uses, so that field must
 * be set before the toggle. OK ends any running search and asks the manager to connect, and the
 * dialog closes only when that succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using InTheHand.Net.Bluetooth.Factory;

using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.UIControls;

namespace ALRINOR.Zeno.GNSS
{
    internal class SelectAntennaDialog : FormEx
    {
        #region Private Fields

        private IContainer components;

        private Button btnClose;
        private Button btnOk;
        private TabControl tbcAntennas;
        private TabPage tbpBluetooth;
        private TabPage tbpCable;

        private ListViewEx lvBTAntennas;
        private ListViewEx lvCableAntennas;
        private CircularProgressBar cicularProgBarBT;
        private Label lblMsgBT;
        private Label lblMsgCable;
        private CircularProgressBar circularProgBarCable;
        private Button btnSearch;

        /// <summary>
        /// Holds the last status or result text. It is written before the call is marshalled to the
        /// UI thread, then read by UpdateMessage or UpdateOnSearchCompleted.
        /// </summary>
        private string m_strMsg;
        /// <summary>
        /// Result of the last search. The worker sets it from SearchExternalAntenna; a manual stop
        /// sets it from whether the list already has items.
        /// </summary>
        private bool m_bSuccess;
        /// <summary>
        /// True while a search runs. The worker clears it in its finally block, and
        /// ToggleSearchStatus reads it to choose between starting and stopping.
        /// </summary>
        private bool m_bSearching;
        private Thread m_thrdWorker;
        /// <summary>
        /// Port of the most recent cable find, read by AddListViewItem to build the item text.
        /// </summary>
        private string m_strPortName;
        /// <summary>
        /// The device from the most recent Bluetooth find, handed over to AddListViewItem. It is
        /// read as an IBluetoothDeviceInfo.
        /// </summary>
        private object m_objBluetoothDevice;
        private AntennaManager m_antennaManager;
        /// <summary>
        /// Antenna names from the current cable search, kept in the same order as the cable list
        /// view's items, so a selected index in the view also indexes this list.
        /// </summary>
        private List<string> m_lstCableAntennaNames;

        #endregion Private Fields

        #region Constructors

        public SelectAntennaDialog(AntennaManager antennaManager)
        {
            InitializeComponent();

            tbpCable.Text = Resource.Cable;
            tbpBluetooth.Text = "Bluetooth";
            // The width stays at the designer size; the height can shrink to 100.
            this.MinimumSize = new Size(base.Size.Width, 100);
            SizeGripStyle = SizeGripStyle.Hide;
            // Forces the window handle to exist now. InvokeRequired and Invoke then work for
            // worker-thread callbacks, which can start before ShowDialog because Show begins a
            // search first.
            CreateControl();

            // Built once and reused by every search and every marshalled call.
            m_dlgUpdateStatus = new UpdateSearchStatusCallback(UpdateOnSearchCompleted);
            m_dlgUpdateMessage = new UpdateMessageCallback(UpdateMessage);
            m_dlgAddListViewItem = new AddListViewItemCallback(AddListViewItem);
            m_dlgBTAntenntaFound = new AntennaManager.OnBluetoothAntennaFoundEventHandler(m_antennaManager_OnBluetoothAntennaFound);

            m_dlgCableAntennaFound = new AntennaManager.OnCableAntennaFoundEventHandler(m_antennaManager_OnCableAntennaFound);

            m_antennaManager = antennaManager;
            SetUIValues();
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Parameterless delegates for Invoke. Each target reads its input from fields set just
        /// before the call.
        /// </summary>
        private delegate void AddListViewItemCallback();

        private delegate void UpdateMessageCallback();

        private delegate void UpdateSearchStatusCallback();

        #endregion Private Methods

        #region Private Fields

        private UpdateMessageCallback m_dlgUpdateMessage;
        private AddListViewItemCallback m_dlgAddListViewItem;
        private UpdateSearchStatusCallback m_dlgUpdateStatus;
        private AntennaManager.OnCableAntennaFoundEventHandler m_dlgCableAntennaFound;
        private AntennaManager.OnBluetoothAntennaFoundEventHandler m_dlgBTAntenntaFound;
        private AntennaManager.AntennaConnectionType m_eConnType;
        private readonly static log4net.ILog log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Private Fields

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Worker-thread body. It subscribes the handlers for the current connection type, then
        /// blocks in SearchExternalAntenna while finds arrive as events, and stores the return
        /// value in m_bSuccess.
        /// </summary>
        private void SearchAntenna()
        {
            bool bException = true;
            try
            {
                m_antennaManager.OnStatusMessage += new StatusIndicatorProcessEvents.OnStatusMessageEventHandler(AntennaManager_OnStatusMessage);

                if (m_eConnType == AntennaManager.AntennaConnectionType.Bluetooth)
                {
                    // Removing before adding keeps a single subscription when searches are
                    // repeated, so each find is listed once.
                    m_antennaManager.OnBluetoothAntennaFound -= m_dlgBTAntenntaFound;
                    m_antennaManager.OnBluetoothAntennaFound += m_dlgBTAntenntaFound;
                }
                else
                {
                    // A fresh list for each cable search keeps names aligned with the cable list
                    // view, which ToggleSearchStatus clears on start.
                    m_lstCableAntennaNames = new List<string>();
                    m_antennaManager.OnCableAntennaFound -= m_dlgCableAntennaFound;
                    m_antennaManager.OnCableAntennaFound += m_dlgCableAntennaFound;
                }

                m_bSuccess = m_antennaManager.SearchExternalAntenna(m_eConnType);
            }
            catch (ThreadAbortException)
            {
                // An abort comes from ToggleSearchStatus stopping a Bluetooth search, and that
                // method already resets the UI. The completion update is therefore skipped.
                bException = false;
            }
            catch (Exception)
            {
                m_bSuccess = false;
            }
            finally
            {
                // Cleared on every outcome so the next Search click starts a new search.
                m_bSearching = false;
                try
                {
                    if (bException)
                    {
                        // The completion update touches controls, so from the worker it is
                        // marshalled to the UI thread. Any exception here is swallowed.
                        if (!this.InvokeRequired)
                            UpdateOnSearchCompleted();
                        else
                            this.Invoke(m_dlgUpdateStatus);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Starts a Bluetooth search before entering the modal loop, so the first tab begins
        /// filling as soon as the dialog appears.
        /// </summary>
        public DialogResult Show()
        {
            DialogResult iRet = DialogResult.OK;
            try
            {
                m_eConnType = AntennaManager.AntennaConnectionType.Bluetooth;
                ToggleSearchStatus();
                iRet = ShowDialog();
            }
            catch (Exception)
            {
            }
            return iRet;
        }

        #region Event Handlers

        /// <summary>
        /// Runs on the UI thread and adds one item for the latest find of the current type.
        /// Bluetooth items show the device name. Cable items show the port and the newest name, so
        /// port COM3 with name X gives "COM3 - X". Image 0, the GG02 picture, is used when the text
        /// contains GG02 or GG 02; otherwise image 1 is used.
        /// </summary>
        private void AddListViewItem()
        {
            try
            {
                ListViewItem adevice = new ListViewItem();
                String strMsg = "";

                if (m_eConnType == AntennaManager.AntennaConnectionType.Bluetooth)
                {
                    IBluetoothDeviceInfo currAntenna = m_objBluetoothDevice as IBluetoothDeviceInfo;

                    strMsg = currAntenna.DeviceName;
                    lvBTAntennas.Items.Add(adevice);
                }
                else if(m_eConnType == AntennaManager.AntennaConnectionType.ComPort)
                {
                    strMsg = m_strPortName + " - " + m_lstCableAntennaNames[m_lstCableAntennaNames.Count - 1];
                    this.lvCableAntennas.Items.Add(adevice);
                }
                
                adevice.Text = strMsg;
                adevice.ImageIndex = (strMsg.IndexOf("GG02") >= 0 || strMsg.IndexOf("GG 02") >= 0) ? 0 : 1;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the dialog to idle: both spinners are hidden, the button reads Search again, and
        /// the current tab's label shows the pick prompt when m_bSuccess is true or the none-found
        /// text when it is false.
        /// </summary>
        private void UpdateOnSearchCompleted()
        {
            try
            {
                cicularProgBarBT.Visible = false;
                circularProgBarCable.Visible = false;
                btnSearch.Enabled = true;
                m_strMsg = m_bSuccess ? Resource.MsgSelectAntenna : Resource.MsgNoAntennaFound;
                btnSearch.Text = Resource.BTN_SEARCH;

                if (m_eConnType == AntennaManager.AntennaConnectionType.Bluetooth)
                {
                    lblMsgBT.Text = m_strMsg;
                }
                else
                {
                    lblMsgCable.Text = m_strMsg;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Copies the latest status text into the label of the tab being searched.
        /// </summary>
        private void UpdateMessage()
        {
            try
            {
                if (m_eConnType == AntennaManager.AntennaConnectionType.Bluetooth)
                {
                    lblMsgBT.Text = m_strMsg;
                }
                else
                {
                    lblMsgCable.Text = m_strMsg;
                }
            }
            catch (Exception)
            {
            }
        }

        private void SetUIValues()
        {
            try
            {
                // One 64×64 image list is shared by both lists. Its order, the GG02 picture then
                // the GG03 picture, is what ImageIndex values 0 and 1 refer to.
                ImageList imgList = new ImageList();
                imgList.ImageSize = new Size(64, 64);
                imgList.Images.Add(Resource.GG02AntennaImageColor);
                imgList.Images.Add(Resource.GG03AntennaImageColor);
                lvBTAntennas.LargeImageList = imgList;
                lvCableAntennas.LargeImageList = imgList;

                lblMsgBT.Text = "";
                lblMsgCable.Text = "";
                lvBTAntennas.MultiSelect = false;
                lvCableAntennas.MultiSelect = false;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Starts a search when none is running and stops it otherwise. Starting clears the current
        /// tab's list, shows its spinner, and disables OK until something is picked. It then
        /// launches SearchAntenna on a new thread.
        /// </summary>
        private void ToggleSearchStatus()
        {
            try
            {
                if (!m_bSearching)
                {
                    btnSearch.Text = Resource.BTN_STOP;

                    if (m_eConnType == AntennaManager.AntennaConnectionType.Bluetooth)
                    {
                        lblMsgBT.Text = Resource.MsgSearchingContd;
                        cicularProgBarBT.Visible = true;
                        cicularProgBarBT.Start();
                        lvBTAntennas.Items.Clear();
                    }
                    else if (m_eConnType == AntennaManager.AntennaConnectionType.ComPort)
                    {
                        lblMsgCable.Text = Resource.MsgSearchingContd;
                        this.circularProgBarCable.Visible = true;
                        circularProgBarCable.Start();
                        this.lvCableAntennas.Items.Clear();
                    }
                    btnOk.Enabled = false;
                    m_thrdWorker = new Thread(new ThreadStart(SearchAntenna));
                    m_thrdWorker.Start();
                    m_bSearching = true;
                }
                else
                {
                    // A stop counts as success when at least one antenna is already listed. A
                    // Bluetooth search is ended by aborting the worker, while a cable search is
                    // asked to stop through the manager. The UI is then reset directly.
                    m_bSearching = false;
                    if (m_eConnType == AntennaManager.AntennaConnectionType.Bluetooth)
                    {
                        m_bSuccess = lvBTAntennas.Items.Count > 0;
                        if (m_thrdWorker != null)
                            m_thrdWorker.Abort();
                    }
                    else
                    {
                        m_bSuccess = lvCableAntennas.Items.Count > 0;
                        m_antennaManager.Stop();
                    }

                    UpdateOnSearchCompleted();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds one item per name to the list chosen by eConnectionType. A type other than
        /// Bluetooth or ComPort adds nothing.
        /// </summary>
        private void AddAntennas(List<string> lstBtAntennas, AntennaManager.AntennaConnectionType eConnectionType)
        {
            foreach (string strAntenna in lstBtAntennas)
            {
                ListViewItem lvItem = new ListViewItem();
                lvItem.Text = strAntenna;
                lvItem.ImageIndex = (strAntenna.IndexOf("GG03") >= 0) ? 0 : 1;

                if (eConnectionType == AntennaManager.AntennaConnectionType.Bluetooth)
                {
                    this.lvBTAntennas.Items.Add(lvItem);
                }
                else if (eConnectionType == AntennaManager.AntennaConnectionType.ComPort)
                {
                    this.lvCableAntennas.Items.Add(lvItem);
                }
            }
        }

        /// <summary>
        /// Closes the dialog with Cancel as its result.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exe)
            {
                AppUtilities.LogError(SelectAntennaDialog.log, exe);
            }
        }

        /// <summary>
        /// Stops a running search first so the lists stop changing, then connects to the item
        /// selected on the visible tab. On success it reports and closes with OK. On failure it
        /// shows a warning and leaves the dialog open so another antenna can be tried.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Cursor tmpCursor = Cursor.Current;
            bool bRet = false;
            string strMsg = "";

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (m_bSearching)
                    ToggleSearchStatus();

                // The tab is matched by page name, and only the visible tab's list is consulted.
                string strCurPageName = tbcAntennas.TabPages[tbcAntennas.SelectedIndex].Name;
                if (strCurPageName == tbpBluetooth.Name && lvBTAntennas.SelectedIndices.Count > 0)
                {
                    int nSelIndex = lvBTAntennas.SelectedIndices[0];

                    strMsg = lvBTAntennas.Items[nSelIndex].Text;
                    bRet = m_antennaManager.SetupConnection(strMsg, AntennaManager.AntennaConnectionType.Bluetooth);
                }
                else if (strCurPageName == tbpCable.Name && lvCableAntennas.SelectedIndices.Count > 0)
                {
                    int nSelIndex = lvCableAntennas.SelectedIndices[0];

                    // The stored antenna name is passed here, not the "port - name" text shown in
                    // the item.
                    strMsg = m_lstCableAntennaNames[nSelIndex];
                    bRet = m_antennaManager.SetupConnection(strMsg, AntennaManager.AntennaConnectionType.ComPort);
                }
            }
            catch (Exception exe)
            {
                bRet = false;
                AppUtilities.LogError(SelectAntennaDialog.log, exe);
            }
            finally
            {
                // The cursor is restored before any message box appears.
                Cursor.Current = tmpCursor;
                try
                {
                    if (bRet)
                    {
                        strMsg = string.Format(Resource.MsgConnectedToAntennaN, strMsg);
                        MessageBox.Show(this, strMsg, Resource.MsgActivationDone, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    else
                    {
                        strMsg = string.Format(Resource.MsgFailedToConnectToAntennaN, strMsg);
                        MessageBox.Show(this, strMsg, Resource.MsgActivationFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }
                }
                catch (Exception exe)
                {
                    AppUtilities.LogError(SelectAntennaDialog.log, exe);
                }
            }
        }

        /// <summary>
        /// Can be raised from the search thread. The text is stored first, then UpdateMessage runs
        /// directly or through Invoke.
        /// </summary>
        private void AntennaManager_OnStatusMessage(string Message)
        {
            try
            {
                m_strMsg = Message;
                if (!this.InvokeRequired)
                    UpdateMessage();
                else
                    this.Invoke(m_dlgUpdateMessage);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Records the port and appends the name before the item is built, because AddListViewItem
        /// reads the last name in the list. Invoke waits until the item is added, so a later find
        /// cannot overwrite the port first.
        /// </summary>
        private void m_antennaManager_OnCableAntennaFound(string PortName, string AntennaName)
        {
            try
            {
                m_strPortName = PortName;
                m_lstCableAntennaNames.Add(AntennaName);

                if (!this.InvokeRequired)
                    AddListViewItem();
                else
                    this.Invoke(m_dlgAddListViewItem);
            }
            catch (Exception exeFailed)
            {
                AppUtilities.LogError(SelectAntennaDialog.log, exeFailed);
            }
        }

        /// <summary>
        /// Stores the device for AddListViewItem. Because Invoke waits for the item to be added,
        /// each device is read before the next find replaces it.
        /// </summary>
        private void m_antennaManager_OnBluetoothAntennaFound(object Device)
        {
            try
            {
                m_objBluetoothDevice = Device;
                if (!this.InvokeRequired)
                    AddListViewItem();
                else
                    this.Invoke(m_dlgAddListViewItem);
            }
            catch (Exception exe)
            {
                AppUtilities.LogError(SelectAntennaDialog.log, exe);
            }
        }

        /// <summary>
        /// The connection type is taken from the tab only when starting: tab 0 means Bluetooth and
        /// any other tab means cable. While a search runs, the type stays unchanged, so stopping
        /// uses the branch of the search in progress.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            if (!m_bSearching)
                m_eConnType = (tbcAntennas.SelectedIndex == 0) ? AntennaManager.AntennaConnectionType.Bluetooth : AntennaManager.AntennaConnectionType.ComPort;

            ToggleSearchStatus();
        }

        /// <summary>
        /// Clears any selection on the tab being left, so OK acts only on what the visible tab
        /// shows.
        /// </summary>
        private void tbcAntennas_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string strCurPageName = tbcAntennas.TabPages[tbcAntennas.SelectedIndex].Name;
                if (strCurPageName == tbpBluetooth.Name)
                {
                    foreach (ListViewItem lvItem in lvCableAntennas.Items)
                    {
                        lvItem.Selected = false;
                    }
                }
                else if (strCurPageName == tbpCable.Name)
                {
                    foreach (ListViewItem lvItem in lvBTAntennas.Items)
                    {
                        lvItem.Selected = false;
                    }
                }
            }
            catch (Exception exe)
            {
                AppUtilities.LogError(SelectAntennaDialog.log, exe);
            }
        }

        /// <summary>
        /// OK is enabled only while this list has a selection.
        /// </summary>
        private void lvCableAntennas_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                btnOk.Enabled = ((ListViewEx)sender).SelectedIndices.Count > 0;
            }
            catch { }
        }

        /// <summary>
        /// Same rule as the cable list: OK is enabled only while something is selected.
        /// </summary>
        private void lvBTAntennas_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                btnOk.Enabled = ((ListViewEx)sender).SelectedIndices.Count > 0;
            }
            catch { }
        }

        #region Settings
        /// <summary>
        /// Creates the controls and wires their events. Sizes, positions and texts come from the
        /// form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectAntennaDialog));
            this.btnClose = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tbcAntennas = new System.Windows.Forms.TabControl();
            this.tbpBluetooth = new System.Windows.Forms.TabPage();
            this.lblMsgBT = new System.Windows.Forms.Label();
            this.cicularProgBarBT = new ALRINOR.Zeno.UIControls.CircularProgressBar();
            this.lvBTAntennas = new ALRINOR.Zeno.UIControls.ListViewEx();
            this.tbpCable = new System.Windows.Forms.TabPage();
            this.lblMsgCable = new System.Windows.Forms.Label();
            this.circularProgBarCable = new ALRINOR.Zeno.UIControls.CircularProgressBar();
            this.lvCableAntennas = new ALRINOR.Zeno.UIControls.ListViewEx();
            this.btnSearch = new System.Windows.Forms.Button();
            this.tbcAntennas.SuspendLayout();
            this.tbpBluetooth.SuspendLayout();
            this.tbpCable.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tbcAntennas
            // 
            resources.ApplyResources(this.tbcAntennas, "tbcAntennas");
            this.tbcAntennas.Controls.Add(this.tbpBluetooth);
            this.tbcAntennas.Controls.Add(this.tbpCable);
            this.tbcAntennas.Name = "tbcAntennas";
            this.tbcAntennas.SelectedIndex = 0;
            this.tbcAntennas.Tag = "";
            this.tbcAntennas.SelectedIndexChanged += new System.EventHandler(this.tbcAntennas_SelectedIndexChanged);
            // 
            // tbpBluetooth
            // 
            this.tbpBluetooth.Controls.Add(this.lblMsgBT);
            this.tbpBluetooth.Controls.Add(this.cicularProgBarBT);
            this.tbpBluetooth.Controls.Add(this.lvBTAntennas);
            resources.ApplyResources(this.tbpBluetooth, "tbpBluetooth");
            this.tbpBluetooth.Name = "tbpBluetooth";
            // 
            // lblMsgBT
            // 
            resources.ApplyResources(this.lblMsgBT, "lblMsgBT");
            this.lblMsgBT.Name = "lblMsgBT";
            // 
            // cicularProgBarBT
            // 
            resources.ApplyResources(this.cicularProgBarBT, "cicularProgBarBT");
            this.cicularProgBarBT.AnimationImages = new System.Drawing.Bitmap[] {
        ((System.Drawing.Bitmap)(resources.GetObject("cicularProgBarBT.AnimationImages"))),
        ((System.Drawing.Bitmap)(resources.GetObject("cicularProgBarBT.AnimationImages1"))),
        ((System.Drawing.Bitmap)(resources.GetObject("cicularProgBarBT.AnimationImages2"))),
        ((System.Drawing.Bitmap)(resources.GetObject("cicularProgBarBT.AnimationImages3"))),
        ((System.Drawing.Bitmap)(resources.GetObject("cicularProgBarBT.AnimationImages4"))),
        ((System.Drawing.Bitmap)(resources.GetObject("cicularProgBarBT.AnimationImages5"))),
        ((System.Drawing.Bitmap)(resources.GetObject("cicularProgBarBT.AnimationImages6"))),
        ((System.Drawing.Bitmap)(resources.GetObject("cicularProgBarBT.AnimationImages7")))};
            this.cicularProgBarBT.AnimationSpeed = 100;
            this.cicularProgBarBT.Name = "cicularProgBarBT";
            // 
            // lvBTAntennas
            // 
            resources.ApplyResources(this.lvBTAntennas, "lvBTAntennas");
            this.lvBTAntennas.Name = "lvBTAntennas";
            this.lvBTAntennas.SelectedIndexChanged += new System.EventHandler(this.lvBTAntennas_SelectedIndexChanged);
            // 
            // tbpCable
            // 
            this.tbpCable.Controls.Add(this.lblMsgCable);
            this.tbpCable.Controls.Add(this.circularProgBarCable);
            this.tbpCable.Controls.Add(this.lvCableAntennas);
            resources.ApplyResources(this.tbpCable, "tbpCable");
            this.tbpCable.Name = "tbpCable";
            // 
            // lblMsgCable
            // 
            resources.ApplyResources(this.lblMsgCable, "lblMsgCable");
            this.lblMsgCable.Name = "lblMsgCable";
            // 
            // circularProgBarCable
            // 
            resources.ApplyResources(this.circularProgBarCable, "circularProgBarCable");
            this.circularProgBarCable.AnimationImages = new System.Drawing.Bitmap[] {
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgBarCable.AnimationImages"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgBarCable.AnimationImages1"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgBarCable.AnimationImages2"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgBarCable.AnimationImages3"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgBarCable.AnimationImages4"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgBarCable.AnimationImages5"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgBarCable.AnimationImages6"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgBarCable.AnimationImages7")))};
            this.circularProgBarCable.AnimationSpeed = 100;
            this.circularProgBarCable.Name = "circularProgBarCable";
            // 
            // lvCableAntennas
            // 
            resources.ApplyResources(this.lvCableAntennas, "lvCableAntennas");
            this.lvCableAntennas.Name = "lvCableAntennas";
            this.lvCableAntennas.SelectedIndexChanged += new System.EventHandler(this.lvCableAntennas_SelectedIndexChanged);
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // SelectAntennaDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.tbcAntennas);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectAntennaDialog";
            this.TopMost = true;
            this.tbcAntennas.ResumeLayout(false);
            this.tbpBluetooth.ResumeLayout(false);
            this.tbpCable.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion Event Handlers
    }
}
