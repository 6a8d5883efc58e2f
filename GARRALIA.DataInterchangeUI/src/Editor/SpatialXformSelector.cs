/*
 * Lets the user pick one spatial transformation from the XML files in the configured library
 * folder, or first import another file into that folder. UpdateListBox fills the list when the
 * dialog is built and again after each copied file. Choosing an item shows it in the property grid
 * and turns OK on through UpdateOkStatus. The result starts as Cancel, and only the OK handler
 * changes it before closing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GARRALIA.Util;
using System.IO;
using System.Xml;
using GARRALIA.DataInterchange;

namespace GARRALIA.DataInterchangeUI.Editor
{
    /// <summary>
    /// Dialog that lists the transformation definitions found in the library folder.
    /// SelectedTransformation is meaningful only when DialogResult is OK.
    /// </summary>
    public class SpatialXformSelector : FormInheritableUtils
    {
        private System.ComponentModel.IContainer components;
        private ListBox _transformationListBox;
        private Button _importButton;
        private Button _okButton;
        private Button _cancelButton;
        private PropertyGrid _propertyGrid;
        private SplitContainer splitContainer1;

        public SpatialXformSelector()
        {
            InitializeComponent();

            // Default to a cancel result
            DialogResult = DialogResult.Cancel;
            // The list is filled before the OK state is set, and a freshly filled list has no
            // selection, so OK starts disabled.
            UpdateListBox();
            UpdateOkStatus();
        }

        /// <summary>
        /// Rebuilds the list from scratch, so calling it again after an import does not duplicate
        /// entries. A missing library folder yields an empty list.
        /// </summary>
        private void UpdateListBox()
        {
            // Clearing also drops the current selection, so after an import the user has to pick
            // an item again.
            _transformationListBox.Items.Clear();
            // Specs are collected here first so they can be sorted once before any of them reach
            // the list box.
            List<GARRALIA.GeoDb.XformSpec> xforms = new List<GARRALIA.GeoDb.XformSpec>();
            
            // Gather as many types as possible, since more than one might exist in each file
            // What is needed is the Transform items.

            if (Directory.Exists(Configuration.Instance.SpatialTransformsDirectory))
            {
                // Only .xml files directly in the folder are read, and subfolders are not
                // searched.
                foreach (String file in Directory.GetFiles(Configuration.Instance.SpatialTransformsDirectory, "*.xml"))
                {
                    // A file that fails to load or parse is skipped without notice. Transforms
                    // read from that file before the failure stay in the list.
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(file);
                        // The path is built from the type name, e.g. "XformSpecs/XformSpec". The
                        // document root must be XformSpecs, and renaming the class changes what is
                        // matched.
                        foreach (XmlNode typeNode in doc.SelectNodes(String.Format("{0}s/{0}", typeof(GARRALIA.GeoDb.XformSpec).Name)))
                        {
                            GARRALIA.GeoDb.XformSpec xform = new GARRALIA.GeoDb.XformSpec();
                            // The cast holds because this path matches only element nodes. Each
                            // matched element becomes its own spec object.
                            xform.Load((XmlElement)typeNode);
                            xforms.Add(xform);
                        }
                    }
                    catch { }
                }
            }
            
            // Sorted by Name, ignoring case in the current culture, so "alpha" and "Alpha" sort
            // together.
            xforms.Sort(delegate(GARRALIA.GeoDb.XformSpec xform1, GARRALIA.GeoDb.XformSpec xform2)
            {
                // A null Name compares as less than any string, so unnamed transforms come first.
                return StringComparer.CurrentCultureIgnoreCase.Compare(xform1.Name, xform2.Name);
            });
            foreach (GARRALIA.GeoDb.XformSpec xform in xforms)
            {
                // The list box shows each item's ToString text but keeps the spec object itself,
                // which SelectedTransformation and the property grid then use.
                _transformationListBox.Items.Add(xform);
            }
        }

        /// <summary>
        /// Copies the chosen file into the library under its own file name, creating the folder on
        /// the first import. Declining the overwrite leaves both the library and the list
        /// unchanged.
        /// </summary>
        private void _selectButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = UiState.GetStateItem(this, "InitialDir");
            ofd.Filter = Configuration.OEM.ShortName + " Spatial Transforms (*.xml)|*.xml";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Remember the source folder so the next import opens there.
                UiState.SaveStateItem(this, "InitialDir", Path.GetDirectoryName(ofd.FileName));
                if (!Directory.Exists(Configuration.Instance.SpatialTransformsDirectory))
                {
                    Directory.CreateDirectory(Configuration.Instance.SpatialTransformsDirectory);
                }
                // Only the file name is kept, so C:\src\grid.xml becomes grid.xml inside the
                // library. Two sources with the same name collide, and that raises the overwrite
                // prompt.
                String outFile = Path.Combine(Configuration.Instance.SpatialTransformsDirectory, Path.GetFileName(ofd.FileName));
                if (File.Exists(outFile))
                {
                    if (MessageBox.Show("A file by this name already exists in the spatial xforms library.  Would you like to overwrite?", MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // The overwrite flag is needed here because the target exists, and without
                        // it File.Copy throws.
                        File.Copy(ofd.FileName, outFile, true); // overwrite it!
                        UpdateListBox();
                    }
                }
                else
                {
                    // The file is copied without being checked. If it does not parse,
                    // UpdateListBox skips it and it does not appear in the list.
                    File.Copy(ofd.FileName, outFile);
                    UpdateListBox();
                }
            }
        }

        private void UpdateOkStatus()
        {
            // OK is enabled only while an item is selected.
            _okButton.Enabled = _transformationListBox.SelectedIndex >= 0;
        }

        /// <summary>
        /// The currently selected transformation
        /// </summary>
        public GARRALIA.GeoDb.XformSpec SelectedTransformation
        {
            // Null when nothing is selected. Items are only ever added as XformSpec, so the cast
            // holds.
            get
            {
                return (GARRALIA.GeoDb.XformSpec)_transformationListBox.SelectedItem;
            }
        }

        private void _transformationListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection clears the grid.
            _propertyGrid.SelectedObject = _transformationListBox.SelectedItem;
            UpdateOkStatus();
        }

        private void _transformationTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateOkStatus();
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            // This is the only place the result becomes OK. Any other way of closing keeps the
            // Cancel set in the constructor.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            // The result stays Cancel from the constructor. The button's own DialogResult property
            // is also Cancel.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list and the Import button sit in the top panel, and the grid with OK and Cancel
        /// sits in the bottom panel, of a horizontal split that fills the form. AcceptButton and
        /// CancelButton link Enter and Esc to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this._transformationListBox = new System.Windows.Forms.ListBox();
            this._importButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _transformationListBox
            // 
            this._transformationListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._transformationListBox.FormattingEnabled = true;
            this._transformationListBox.Location = new System.Drawing.Point(0, 35);
            this._transformationListBox.Name = "_transformationListBox";
            this._transformationListBox.Size = new System.Drawing.Size(758, 199);
            this._transformationListBox.TabIndex = 0;
            this._transformationListBox.SelectedIndexChanged += new System.EventHandler(this._transformationListBox_SelectedIndexChanged);
            // 
            // _importButton
            // 
            this._importButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._importButton.Enabled = true;
            this._importButton.Location = new System.Drawing.Point(671, 3);
            this._importButton.Name = "_importButton";
            this._importButton.Size = new System.Drawing.Size(75, 23);
            this._importButton.TabIndex = 5;
            this._importButton.Text = "Import...";
            this._importButton.UseVisualStyleBackColor = true;
            this._importButton.Click += new System.EventHandler(this._selectButton_Click);
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Location = new System.Drawing.Point(599, 194);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 6;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(680, 194);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 7;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // _propertyGrid
            // 
            this._propertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._propertyGrid.Location = new System.Drawing.Point(0, 3);
            this._propertyGrid.Name = "_propertyGrid";
            this._propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this._propertyGrid.Size = new System.Drawing.Size(758, 188);
            this._propertyGrid.TabIndex = 8;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this._transformationListBox);
            this.splitContainer1.Panel1.Controls.Add(this._importButton);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._propertyGrid);
            this.splitContainer1.Panel2.Controls.Add(this._cancelButton);
            this.splitContainer1.Panel2.Controls.Add(this._okButton);
            this.splitContainer1.Size = new System.Drawing.Size(758, 466);
            this.splitContainer1.SplitterDistance = 233;
            this.splitContainer1.TabIndex = 9;
            // 
            // SpatialXformSelector
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(758, 466);
            this.Controls.Add(this.splitContainer1);
            this.Name = "SpatialXformSelector";
            this.Text = "Spatial Transformations";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
