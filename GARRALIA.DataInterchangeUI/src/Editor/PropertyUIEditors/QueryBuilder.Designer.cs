namespace GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors
{
    partial class QueryBuilder
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryBuilder));
            this._selectPrefixLabel = new System.Windows.Forms.Label();
            this._queryTextBox = new System.Windows.Forms.RichTextBox();
            this._insertMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._cutStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._copyStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._pasteStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.keywordsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wHEREToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aNDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wITHINToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fEETOFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mETERSOFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cURRENTPOSITIONToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.attributeDelimitersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.attributeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableAttributeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.temporaryAttributeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.operatorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this._standardInsertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._databaseTreeView = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.templatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dependentQueriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dependentOnCurrentAttributeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spatialQueriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.withinDistanceOfCurrentFeatureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.withinDistanceOfCurrentPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._logicalInsertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._autoCompleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._unintellisenseMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._errorPanel = new System.Windows.Forms.Panel();
            this._errorLabel = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._insertMenuStrip.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this._errorPanel.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _selectPrefixLabel
            // 
            this._selectPrefixLabel.AutoSize = true;
            this._selectPrefixLabel.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._selectPrefixLabel.ForeColor = System.Drawing.Color.Blue;
            this._selectPrefixLabel.Location = new System.Drawing.Point(18, 5);
            this._selectPrefixLabel.Name = "_selectPrefixLabel";
            this._selectPrefixLabel.Size = new System.Drawing.Size(112, 16);
            this._selectPrefixLabel.TabIndex = 2;
            this._selectPrefixLabel.Text = "SELECT * FROM";
            // 
            // _queryTextBox
            // 
            this._queryTextBox.AcceptsTab = true;
            this._queryTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._queryTextBox.ContextMenuStrip = this._insertMenuStrip;
            this._queryTextBox.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._queryTextBox.Location = new System.Drawing.Point(136, 5);
            this._queryTextBox.Name = "_queryTextBox";
            this._queryTextBox.Size = new System.Drawing.Size(470, 124);
            this._queryTextBox.TabIndex = 7;
            this._queryTextBox.Text = "[*.TEST_TABLE] WHERE\n[*.TEST_TABLE.Attr] = {CurrentAttr} AND\n[*.TEST_TABLE.$$Feature] WITHIN \"15\" FEET_OF CURRENT_POSITION";
            this._queryTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this._queryTextBox_KeyDown);
            this._queryTextBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this._queryTextBox_MouseClick);
            this._queryTextBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this._queryTextBox_MouseMove);
            this._queryTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._queryTextBox_KeyPress);
            this._queryTextBox.TextChanged += new System.EventHandler(this.richTextBox1_TextChanged);
            this._queryTextBox.MouseLeave += new System.EventHandler(this._queryTextBox_MouseLeave);
            this._queryTextBox.Click += new System.EventHandler(this._queryTextBox_Click);
            // 
            // _insertMenuStrip
            // 
            this._insertMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._cutStripMenuItem,
            this._copyStripMenuItem,
            this._pasteStripMenuItem,
            this.toolStripSeparator1,
            this.keywordsToolStripMenuItem,
            this.attributeDelimitersToolStripMenuItem,
            this.operatorsToolStripMenuItem});
            this._insertMenuStrip.Name = "_insertMenuStrip";
            this._insertMenuStrip.Size = new System.Drawing.Size(178, 142);
            // 
            // _cutStripMenuItem
            // 
            this._cutStripMenuItem.Name = "_cutStripMenuItem";
            this._cutStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this._cutStripMenuItem.Text = "Cut";
            this._cutStripMenuItem.Click += new System.EventHandler(this._cutStripMenuItem_Click);
            // 
            // _copyStripMenuItem
            // 
            this._copyStripMenuItem.Name = "_copyStripMenuItem";
            this._copyStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this._copyStripMenuItem.Text = "Copy";
            this._copyStripMenuItem.Click += new System.EventHandler(this._copyStripMenuItem_Click);
            // 
            // _pasteStripMenuItem
            // 
            this._pasteStripMenuItem.Name = "_pasteStripMenuItem";
            this._pasteStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this._pasteStripMenuItem.Text = "Paste";
            this._pasteStripMenuItem.Click += new System.EventHandler(this._pasteStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(174, 6);
            // 
            // keywordsToolStripMenuItem
            // 
            this.keywordsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.wHEREToolStripMenuItem,
            this.aNDToolStripMenuItem,
            this.oRToolStripMenuItem,
            this.wITHINToolStripMenuItem,
            this.fEETOFToolStripMenuItem,
            this.mETERSOFToolStripMenuItem,
            this.cURRENTPOSITIONToolStripMenuItem});
            this.keywordsToolStripMenuItem.Name = "keywordsToolStripMenuItem";
            this.keywordsToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.keywordsToolStripMenuItem.Text = "Keywords";
            // 
            // wHEREToolStripMenuItem
            // 
            this.wHEREToolStripMenuItem.Name = "wHEREToolStripMenuItem";
            this.wHEREToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.wHEREToolStripMenuItem.Text = "WHERE";
            this.wHEREToolStripMenuItem.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // aNDToolStripMenuItem
            // 
            this.aNDToolStripMenuItem.Name = "aNDToolStripMenuItem";
            this.aNDToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.aNDToolStripMenuItem.Text = "AND";
            this.aNDToolStripMenuItem.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // oRToolStripMenuItem
            // 
            this.oRToolStripMenuItem.Name = "oRToolStripMenuItem";
            this.oRToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.oRToolStripMenuItem.Text = "OR";
            this.oRToolStripMenuItem.Visible = false;
            this.oRToolStripMenuItem.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // wITHINToolStripMenuItem
            // 
            this.wITHINToolStripMenuItem.Name = "wITHINToolStripMenuItem";
            this.wITHINToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.wITHINToolStripMenuItem.Text = "WITHIN";
            this.wITHINToolStripMenuItem.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // fEETOFToolStripMenuItem
            // 
            this.fEETOFToolStripMenuItem.Name = "fEETOFToolStripMenuItem";
            this.fEETOFToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.fEETOFToolStripMenuItem.Text = "FEET_OF";
            this.fEETOFToolStripMenuItem.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // mETERSOFToolStripMenuItem
            // 
            this.mETERSOFToolStripMenuItem.Name = "mETERSOFToolStripMenuItem";
            this.mETERSOFToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.mETERSOFToolStripMenuItem.Text = "METERS_OF";
            this.mETERSOFToolStripMenuItem.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // cURRENTPOSITIONToolStripMenuItem
            // 
            this.cURRENTPOSITIONToolStripMenuItem.Name = "cURRENTPOSITIONToolStripMenuItem";
            this.cURRENTPOSITIONToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.cURRENTPOSITIONToolStripMenuItem.Text = "CURRENT_POSITION";
            this.cURRENTPOSITIONToolStripMenuItem.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // attributeDelimitersToolStripMenuItem
            // 
            this.attributeDelimitersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.attributeToolStripMenuItem,
            this.tableAttributeToolStripMenuItem,
            this.temporaryAttributeToolStripMenuItem});
            this.attributeDelimitersToolStripMenuItem.Name = "attributeDelimitersToolStripMenuItem";
            this.attributeDelimitersToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.attributeDelimitersToolStripMenuItem.Text = "Attribute Delimiters";
            // 
            // attributeToolStripMenuItem
            // 
            this.attributeToolStripMenuItem.Name = "attributeToolStripMenuItem";
            this.attributeToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.attributeToolStripMenuItem.Text = "{Attribute}";
            this.attributeToolStripMenuItem.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // tableAttributeToolStripMenuItem
            // 
            this.tableAttributeToolStripMenuItem.Name = "tableAttributeToolStripMenuItem";
            this.tableAttributeToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.tableAttributeToolStripMenuItem.Text = "[*.Table.Attribute]";
            this.tableAttributeToolStripMenuItem.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // temporaryAttributeToolStripMenuItem
            // 
            this.temporaryAttributeToolStripMenuItem.Name = "temporaryAttributeToolStripMenuItem";
            this.temporaryAttributeToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.temporaryAttributeToolStripMenuItem.Text = "|TemporaryAttribute|";
            this.temporaryAttributeToolStripMenuItem.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // operatorsToolStripMenuItem
            // 
            this.operatorsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6,
            this.toolStripMenuItem7});
            this.operatorsToolStripMenuItem.Name = "operatorsToolStripMenuItem";
            this.operatorsToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.operatorsToolStripMenuItem.Text = "Operators";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(90, 22);
            this.toolStripMenuItem2.Text = "=";
            this.toolStripMenuItem2.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(90, 22);
            this.toolStripMenuItem3.Text = ">";
            this.toolStripMenuItem3.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(90, 22);
            this.toolStripMenuItem4.Text = "<";
            this.toolStripMenuItem4.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(90, 22);
            this.toolStripMenuItem5.Text = ">=";
            this.toolStripMenuItem5.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(90, 22);
            this.toolStripMenuItem6.Text = "<=";
            this.toolStripMenuItem6.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(90, 22);
            this.toolStripMenuItem7.Text = "<>";
            this.toolStripMenuItem7.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // _standardInsertToolStripMenuItem
            // 
            this._standardInsertToolStripMenuItem.DropDown = this._insertMenuStrip;
            this._standardInsertToolStripMenuItem.Name = "_standardInsertToolStripMenuItem";
            this._standardInsertToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this._standardInsertToolStripMenuItem.Text = "Insert";
            this._standardInsertToolStripMenuItem.Click += new System.EventHandler(this.insertToolStripMenuItem_Click);
            // 
            // _databaseTreeView
            // 
            this._databaseTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._databaseTreeView.ImageIndex = 0;
            this._databaseTreeView.ImageList = this.imageList1;
            this._databaseTreeView.Location = new System.Drawing.Point(3, 19);
            this._databaseTreeView.Name = "_databaseTreeView";
            this._databaseTreeView.SelectedImageIndex = 0;
            this._databaseTreeView.Size = new System.Drawing.Size(603, 149);
            this._databaseTreeView.TabIndex = 14;
            this._databaseTreeView.DoubleClick += new System.EventHandler(this._databaseTreeView_DoubleClick);
            this._databaseTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QueryBuilder_KeyDown);
            this._databaseTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this._databaseTreeView_ItemDrag);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "database.png");
            this.imageList1.Images.SetKeyName(1, "table.png");
            this.imageList1.Images.SetKeyName(2, "attribute.png");
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(205, 13);
            this.label5.TabIndex = 15;
            this.label5.Text = "Tables && Attributes (Double-Click to Insert)";
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(531, 132);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 20;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            this._cancelButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QueryBuilder_KeyDown);
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Location = new System.Drawing.Point(450, 132);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 21;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            this._okButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QueryBuilder_KeyDown);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._standardInsertToolStripMenuItem,
            this.templatesToolStripMenuItem,
            this._logicalInsertToolStripMenuItem,
            this.optionsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(612, 24);
            this.menuStrip1.TabIndex = 23;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // templatesToolStripMenuItem
            // 
            this.templatesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dependentQueriesToolStripMenuItem,
            this.spatialQueriesToolStripMenuItem});
            this.templatesToolStripMenuItem.Name = "templatesToolStripMenuItem";
            this.templatesToolStripMenuItem.Size = new System.Drawing.Size(74, 20);
            this.templatesToolStripMenuItem.Text = "Templates";
            this.templatesToolStripMenuItem.Visible = false;
            // 
            // dependentQueriesToolStripMenuItem
            // 
            this.dependentQueriesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dependentOnCurrentAttributeToolStripMenuItem});
            this.dependentQueriesToolStripMenuItem.Name = "dependentQueriesToolStripMenuItem";
            this.dependentQueriesToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.dependentQueriesToolStripMenuItem.Text = "Dependent Queries";
            // 
            // dependentOnCurrentAttributeToolStripMenuItem
            // 
            this.dependentOnCurrentAttributeToolStripMenuItem.Name = "dependentOnCurrentAttributeToolStripMenuItem";
            this.dependentOnCurrentAttributeToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
            this.dependentOnCurrentAttributeToolStripMenuItem.Text = "Dependent on current attribute";
            // 
            // spatialQueriesToolStripMenuItem
            // 
            this.spatialQueriesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.withinDistanceOfCurrentFeatureToolStripMenuItem,
            this.withinDistanceOfCurrentPositionToolStripMenuItem});
            this.spatialQueriesToolStripMenuItem.Name = "spatialQueriesToolStripMenuItem";
            this.spatialQueriesToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.spatialQueriesToolStripMenuItem.Text = "Spatial Queries";
            // 
            // withinDistanceOfCurrentFeatureToolStripMenuItem
            // 
            this.withinDistanceOfCurrentFeatureToolStripMenuItem.Name = "withinDistanceOfCurrentFeatureToolStripMenuItem";
            this.withinDistanceOfCurrentFeatureToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
            this.withinDistanceOfCurrentFeatureToolStripMenuItem.Text = "Within distance of current feature";
            // 
            // withinDistanceOfCurrentPositionToolStripMenuItem
            // 
            this.withinDistanceOfCurrentPositionToolStripMenuItem.Name = "withinDistanceOfCurrentPositionToolStripMenuItem";
            this.withinDistanceOfCurrentPositionToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
            this.withinDistanceOfCurrentPositionToolStripMenuItem.Text = "Within distance of current position";
            // 
            // _logicalInsertToolStripMenuItem
            // 
            this._logicalInsertToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem15,
            this.toolStripMenuItem22});
            this._logicalInsertToolStripMenuItem.Name = "_logicalInsertToolStripMenuItem";
            this._logicalInsertToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this._logicalInsertToolStripMenuItem.Text = "Insert";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem9});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(177, 22);
            this.toolStripMenuItem1.Text = "Keywords";
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(99, 22);
            this.toolStripMenuItem9.Text = "AND";
            this.toolStripMenuItem9.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem16,
            this.toolStripMenuItem17,
            this.toolStripMenuItem18,
            this.toolStripMenuItem19,
            this.toolStripMenuItem21,
            this.toolStripMenuItem20});
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(177, 22);
            this.toolStripMenuItem15.Text = "Operators";
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(90, 22);
            this.toolStripMenuItem16.Text = "=";
            this.toolStripMenuItem16.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Size = new System.Drawing.Size(90, 22);
            this.toolStripMenuItem17.Text = ">";
            this.toolStripMenuItem17.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Size = new System.Drawing.Size(90, 22);
            this.toolStripMenuItem18.Text = "<";
            this.toolStripMenuItem18.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem19
            // 
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.toolStripMenuItem19.Size = new System.Drawing.Size(90, 22);
            this.toolStripMenuItem19.Text = ">=";
            this.toolStripMenuItem19.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem21
            // 
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            this.toolStripMenuItem21.Size = new System.Drawing.Size(90, 22);
            this.toolStripMenuItem21.Text = "<>";
            this.toolStripMenuItem21.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.toolStripMenuItem20.Size = new System.Drawing.Size(90, 22);
            this.toolStripMenuItem20.Text = "<=";
            this.toolStripMenuItem20.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem22
            // 
            this.toolStripMenuItem22.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem23,
            this.toolStripMenuItem25});
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            this.toolStripMenuItem22.Size = new System.Drawing.Size(177, 22);
            this.toolStripMenuItem22.Text = "Attribute Delimiters";
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Size = new System.Drawing.Size(185, 22);
            this.toolStripMenuItem23.Text = "{Attribute}";
            this.toolStripMenuItem23.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Size = new System.Drawing.Size(185, 22);
            this.toolStripMenuItem25.Text = "|TemporaryAttribute|";
            this.toolStripMenuItem25.Click += new System.EventHandler(this._insertLabelClick);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._autoCompleteToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.optionsToolStripMenuItem.Text = "Options";
            // 
            // _autoCompleteToolStripMenuItem
            // 
            this._autoCompleteToolStripMenuItem.Checked = true;
            this._autoCompleteToolStripMenuItem.CheckOnClick = true;
            this._autoCompleteToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this._autoCompleteToolStripMenuItem.Name = "_autoCompleteToolStripMenuItem";
            this._autoCompleteToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this._autoCompleteToolStripMenuItem.Text = "Auto-Complete";
            // 
            // _unintellisenseMenuStrip
            // 
            this._unintellisenseMenuStrip.AutoClose = false;
            this._unintellisenseMenuStrip.MaximumSize = new System.Drawing.Size(300, 200);
            this._unintellisenseMenuStrip.Name = "_unintellisenseMenuStrip";
            this._unintellisenseMenuStrip.ShowImageMargin = false;
            this._unintellisenseMenuStrip.Size = new System.Drawing.Size(36, 4);
            // 
            // _errorPanel
            // 
            this._errorPanel.AutoSize = true;
            this._errorPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._errorPanel.BackColor = System.Drawing.SystemColors.Info;
            this._errorPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._errorPanel.Controls.Add(this._errorLabel);
            this._errorPanel.Location = new System.Drawing.Point(51, 44);
            this._errorPanel.Name = "_errorPanel";
            this._errorPanel.Size = new System.Drawing.Size(43, 15);
            this._errorPanel.TabIndex = 24;
            // 
            // _errorLabel
            // 
            this._errorLabel.AutoSize = true;
            this._errorLabel.Location = new System.Drawing.Point(3, 0);
            this._errorLabel.Name = "_errorLabel";
            this._errorLabel.Size = new System.Drawing.Size(35, 13);
            this._errorLabel.TabIndex = 0;
            this._errorLabel.Text = "label1";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this._databaseTreeView);
            this.splitContainer1.Panel1.Controls.Add(this.label5);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._errorPanel);
            this.splitContainer1.Panel2.Controls.Add(this._queryTextBox);
            this.splitContainer1.Panel2.Controls.Add(this._selectPrefixLabel);
            this.splitContainer1.Panel2.Controls.Add(this._cancelButton);
            this.splitContainer1.Panel2.Controls.Add(this._okButton);
            this.splitContainer1.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel2_Paint);
            this.splitContainer1.Size = new System.Drawing.Size(612, 342);
            this.splitContainer1.SplitterDistance = 171;
            this.splitContainer1.TabIndex = 25;
            // 
            // QueryBuilder
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(612, 366);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "QueryBuilder";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Query Builder";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QueryBuilder_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QueryBuilder_KeyDown);
            this._insertMenuStrip.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this._errorPanel.ResumeLayout(false);
            this._errorPanel.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _selectPrefixLabel;
        private System.Windows.Forms.RichTextBox _queryTextBox;
        private System.Windows.Forms.TreeView _databaseTreeView;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.ContextMenuStrip _insertMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem keywordsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wHEREToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aNDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oRToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wITHINToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fEETOFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mETERSOFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cURRENTPOSITIONToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem operatorsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem7;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem _standardInsertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem templatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dependentQueriesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spatialQueriesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dependentOnCurrentAttributeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem withinDistanceOfCurrentFeatureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem withinDistanceOfCurrentPositionToolStripMenuItem;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip _unintellisenseMenuStrip;
        private System.Windows.Forms.Panel _errorPanel;
        private System.Windows.Forms.Label _errorLabel;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripMenuItem attributeDelimitersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem attributeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tableAttributeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem temporaryAttributeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _logicalInsertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem17;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem18;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem19;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem20;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem21;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem22;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem23;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem25;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _autoCompleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _cutStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _copyStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _pasteStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
