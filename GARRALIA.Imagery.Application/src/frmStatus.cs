/*
 * Keeps a growing list of timestamped status messages and shows them in a read-only grid docked at
 * the bottom of the window. Each message is a warning, error or information entry with optional
 * group and mapset names. The constructor binds the grid to a BindingList of StatusInfo, so each
 * AddError, AddWarning, AddInfomation or AddStatus call appends a row without touching the grid
 * directly. The grid builds its columns from StatusInfo's public properties, including an icon
 * from the Image property. The RowsAdded handler sizes those columns once, when the first row
 * arrives.
 */
namespace GARRALIA.Imagery.Application
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;

    /// <summary>
    /// This class derives from <see cref="DockContent"/>
    /// </summary>
    public class frmStatus : DockContentInheritableUtils
    {
        private System.ComponentModel.IContainer components;
        private DataGridView dataGridView1;
        /// <summary>
        /// Grid data source; BindingList raises change notifications, so every Add here shows up as
        /// a new grid row. Nothing in this class removes entries.
        /// </summary>
        private BindingList<StatusInfo> m_statusinfoList = new BindingList<StatusInfo>();
        private ToolStrip toolStrip1;
        private ToolStripButton _errorsToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton _warningsToolStripButton;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton _infoToolStripButton;
        private ToolStripButton processMapsetButton;

        /// <summary>
        /// Creates a window which is used to display non-blocking status errors and warnings.
        /// </summary>
        public frmStatus()
        {
            InitializeComponent();

            // Binding after InitializeComponent lets the grid generate one column per public
            // StatusInfo property.
            this.dataGridView1.DataSource = m_statusinfoList;

            // The designer creates the Process Mapset button, but it is kept hidden.
            processMapsetButton.Visible = false;
        }


        private void processMapsetButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Used to add a new status to the table representation of existing statuses.
        /// </summary>
        /// <param name="statusinfo"></param>
        public void AddStatus(StatusInfo statusinfo)            
        {
            // Adds the caller's object as it is; its Date is the time it was constructed, not the
            // time it was added.
            m_statusinfoList.Add(statusinfo);            
        }

        public void AddInfomation(string strMessage)
        {
            // The overloads differ only in which optional fields they pass; any group or mapset
            // left out becomes an empty string in StatusInfo.
            StatusInfo statusinfo = new StatusInfo(StatusInfo.StatusClass.Information, strMessage);
            m_statusinfoList.Add(statusinfo);
        }

        public void AddInfomation(string strMessage, string strGroup)
        {
            StatusInfo statusinfo = new StatusInfo(StatusInfo.StatusClass.Information, strMessage, strGroup);
            m_statusinfoList.Add(statusinfo);
        }

        public void AddInfomation(string strMessage, string strGroup, string strMapset)
        {
            StatusInfo statusinfo = new StatusInfo(StatusInfo.StatusClass.Information, strMessage, strGroup, strMapset);
            m_statusinfoList.Add(statusinfo);
        }

        public void AddError(string strMessage)
        {
            // Same pattern as the information overloads, with the Error class selecting the error
            // icon in the Image column.
            StatusInfo statusinfo = new StatusInfo(StatusInfo.StatusClass.Error, strMessage);
            m_statusinfoList.Add(statusinfo);
        }

        public void AddError(string strMessage, string strGroup)
        {
            StatusInfo statusinfo = new StatusInfo(StatusInfo.StatusClass.Error, strMessage, strGroup);
            m_statusinfoList.Add(statusinfo);
        }
        public void AddError(string strMessage, string strGroup, string strMapset)
        {
            StatusInfo statusinfo = new StatusInfo(StatusInfo.StatusClass.Error, strMessage, strGroup, strMapset);
            m_statusinfoList.Add(statusinfo);
        }

        public void AddWarning(string strMessage)
        {
            // Warning entries follow the same pattern, with the Warning class selecting the
            // warning icon.
            StatusInfo statusinfo = new StatusInfo(StatusInfo.StatusClass.Warning, strMessage);
            m_statusinfoList.Add(statusinfo);      
        }

        public void AddWarning(string strMessage, string strGroup)
        {
            StatusInfo statusinfo = new StatusInfo(StatusInfo.StatusClass.Warning, strMessage, strGroup);
            m_statusinfoList.Add(statusinfo);                    
        }

        public void AddWarning(string strMessage, string strGroup, string strMapset)
        {
            StatusInfo statusinfo = new StatusInfo(StatusInfo.StatusClass.Warning, strMessage, strGroup, strMapset);
            m_statusinfoList.Add(statusinfo);            
        }        

        #region Windows Form Designer generated code

        /// <summary>
        /// Sizes the columns of the table when the first row is added:
        /// the image column gets a fixed narrow width, the remaining
        /// columns share the rest of the grid width.
        /// </summary>
        private void dataGridView1_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Runs only for the row at index 0, so widths are set once, when the first status
            // arrives and the generated columns exist.
            if (0 == e.RowIndex)
            {
                this.dataGridView1.Columns[0].HeaderText = "";
                this.dataGridView1.Columns[0].Width = 24;
                //Set column widths
                int iWidth = this.dataGridView1.Width;
                iWidth -= this.dataGridView1.Columns[0].Width;
                // Each share is the remaining width divided by the full column count, image column
                // included. With a grid 589 wide and six columns, 565 / 6 = 94: column 1 gets 47,
                // column 3 gets 235, and the others get 94, for 588 in all with the image column.
                int w = iWidth / this.dataGridView1.Columns.Count;
                for (int i = 1; i < this.dataGridView1.Columns.Count; i++)
                {
                    switch (i)
                    {
                    case 1:
                        this.dataGridView1.Columns[i].Width = w/2;
                        break;
                    case 3:
                        this.dataGridView1.Columns[i].Width = (2 * w) + (w/2);
                        break;
                    default:
                        this.dataGridView1.Columns[i].Width = w;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Releases the designer container only when disposing, then the base window.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStatus));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this._errorsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._warningsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._infoToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.processMapsetButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 25);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(589, 237);
            this.dataGridView1.TabIndex = 3;
            this.dataGridView1.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridView1_RowsAdded);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._errorsToolStripButton,
            this.toolStripSeparator1,
            this._warningsToolStripButton,
            this.toolStripSeparator2,
            this._infoToolStripButton,
            this.processMapsetButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(589, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "_toolStrip";
            // 
            // _errorsToolStripButton
            // 
            this._errorsToolStripButton.Checked = true;
            this._errorsToolStripButton.CheckOnClick = true;
            this._errorsToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this._errorsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_errorsToolStripButton.Image")));
            this._errorsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._errorsToolStripButton.Name = "_errorsToolStripButton";
            this._errorsToolStripButton.Size = new System.Drawing.Size(57, 22);
            this._errorsToolStripButton.Text = "Errors";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // _warningsToolStripButton
            // 
            this._warningsToolStripButton.Checked = true;
            this._warningsToolStripButton.CheckOnClick = true;
            this._warningsToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this._warningsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_warningsToolStripButton.Image")));
            this._warningsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._warningsToolStripButton.Name = "_warningsToolStripButton";
            this._warningsToolStripButton.Size = new System.Drawing.Size(77, 22);
            this._warningsToolStripButton.Text = "Warnings";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // _infoToolStripButton
            // 
            this._infoToolStripButton.Checked = true;
            this._infoToolStripButton.CheckOnClick = true;
            this._infoToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this._infoToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_infoToolStripButton.Image")));
            this._infoToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._infoToolStripButton.Name = "_infoToolStripButton";
            this._infoToolStripButton.Size = new System.Drawing.Size(90, 22);
            this._infoToolStripButton.Text = "Information";
            // 
            // processMapsetButton
            // 
            this.processMapsetButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.processMapsetButton.Checked = true;
            this.processMapsetButton.CheckOnClick = true;
            this.processMapsetButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.processMapsetButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.processMapsetButton.Image = ((System.Drawing.Image)(resources.GetObject("processMapsetButton.Image")));
            this.processMapsetButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.processMapsetButton.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this.processMapsetButton.Name = "processMapsetButton";
            this.processMapsetButton.Size = new System.Drawing.Size(93, 22);
            this.processMapsetButton.Text = "Process Mapset";
            this.processMapsetButton.Click += new System.EventHandler(this.processMapsetButton_Click);
            // 
            // frmStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(589, 262);
            this.CloseButton = false;
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.toolStrip1);
            this.HideOnClose = true;
            this.Name = "frmStatus";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TabText = "Status";
            this.Text = "Status";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Defines an object which is acceptable by the _dataGridView (frmStatus) 
    /// for display and editing.
    /// </summary>
    public class StatusInfo
    {
        private string m_strMessage;
        private string m_strMapset;
        private string m_strGroup;
        private StatusClass m_statusclass;
        /// <summary>
        /// Set once in each constructor to the local time of creation; there is no setter.
        /// </summary>
        private DateTime m_datetime;        

        /// <summary>
        /// Members take their default underlying values in order: Warning 0, Error 1, Information
        /// 2.
        /// </summary>
        public enum StatusClass
        {
            Warning,    //!< Warning - non-blocking.
            Error,      //!< Error - non-blocking.
            Information //!< Non-blocking information.
        }

        /// <summary>
        /// Constructor used to create a StatusInfo which will be inserted 
        /// into the status (frmStatus) display.
        /// </summary>
        public StatusInfo(StatusClass statusclass, string strMessage)
        {
            m_statusclass = statusclass;
            m_strMessage = strMessage;
            //Set optional fields to empty strings
            m_strGroup = "";
            m_strMapset = "";
            // Timestamp comes from the local clock when the entry is built.
            m_datetime = DateTime.Now;
        }

        /// <summary>
        /// Constructor used to create a StatusInfo which will be inserted 
        /// into the status (frmStatus) display.
        /// </summary>
        public StatusInfo(StatusClass statusclass, string strMessage, string strGroup)
        {
            m_statusclass = statusclass;
            m_strMessage = strMessage;
            // Only the mapset is defaulted here; the group is stored as passed, null included.
            m_strGroup = strGroup;
            //Set optional fields to empty strings
            m_strMapset = "";
            m_datetime = DateTime.Now;
        }

        /// <summary>
        /// Constructor used to create a StatusInfo which will be inserted 
        /// into the status (frmStatus) display.
        /// </summary>
        public StatusInfo(StatusClass statusclass, string strMessage, string strGroup, string strMapset)
        {
            m_statusclass = statusclass;
            m_strMessage = strMessage;
            m_strGroup = strGroup;
            m_strMapset = strMapset;
            m_datetime = DateTime.Now;
        }

        public Bitmap Image
        {
            get 
            {
                // Each get reads the matching embedded bitmap and builds a new Bitmap, so every
                // read returns a fresh object. The default branch returns null only for values
                // outside the three enum members.
                System.IO.Stream imageStream;
                // Determine which bitmap to use.
                switch (m_statusclass)
                {
                case StatusClass.Error:
                    imageStream = GetType().Assembly.GetManifestResourceStream("GARRALIA.Imagery.Application.Icons.Error.bmp");
                    break;
                case StatusClass.Information:
                    imageStream = GetType().Assembly.GetManifestResourceStream("GARRALIA.Imagery.Application.Icons.Info.bmp");
                    break;
                case StatusClass.Warning:
                    imageStream = GetType().Assembly.GetManifestResourceStream("GARRALIA.Imagery.Application.Icons.Warning.bmp");
                    break;
                default:
                    return null;
                }
                // The stream is left open; a Bitmap built from a stream needs it for the bitmap's
                // lifetime.
                return new Bitmap(imageStream);
            }
        }

        public StatusClass Status
        {
            get { return m_statusclass; }
            // Changing the class also changes which icon the Image property returns on its next
            // read.
            set { m_statusclass = value; }
        }

        public DateTime Date
        {
            get { return m_datetime; }            
        }

        public string Message
        {
            get { return m_strMessage; }
            set { m_strMessage = value; }
        }

        public string Group
        {
            get { return m_strGroup; }
            set { m_strGroup = value; }
        }

        public string Mapset
        {
            get { return m_strMapset; }
            set { m_strMapset = value; }
        }
    }
}
