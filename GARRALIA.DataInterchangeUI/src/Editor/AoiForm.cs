/*
 * Dockable panel where the user enters a latitude and longitude box and chooses whether to apply
 * it. The constructor fills the four boxes from saved UiState values or fixed defaults, Leave
 * writes them back under the same keys, and the AOI property turns the boxes into a Rectangle
 * while the check box is ticked.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.Editor
{
	public class AoiForm : DockContentInheritableUtils
	{
		private TextBox _topTextBox;
		private TextBox _bottomTextBox;
		private TextBox _rightTextBox;
		private TextBox _leftTextBox;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private CheckBox _applyAoiCheckBox;
		private System.Windows.Forms.GroupBox aoiCoordinates;
		private System.Windows.Forms.GroupBox latitudes;
		private System.Windows.Forms.GroupBox longitudes;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AoiForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// An empty or missing saved value falls back to the literal default, so each box
			// starts with a number.
			if (!string.IsNullOrEmpty(UiState.GetStateItem(this, "Left")))
			{
				_leftTextBox.Text = UiState.GetStateItem(this, "Left");
			}
			else
			{
				_leftTextBox.Text = "-106";
			}

			if (!string.IsNullOrEmpty(UiState.GetStateItem(this, "Right")))
			{
				_rightTextBox.Text = UiState.GetStateItem(this, "Right");
			}
			else
			{
				_rightTextBox.Text = "-102";
			}

			if (!string.IsNullOrEmpty(UiState.GetStateItem(this, "Top")))
			{
				_topTextBox.Text = UiState.GetStateItem(this, "Top");
			}
			else
			{
				_topTextBox.Text = "45";
			}

			if (!string.IsNullOrEmpty(UiState.GetStateItem(this, "Bottom")))
			{
				_bottomTextBox.Text = UiState.GetStateItem(this, "Bottom");
			}
			else
			{
				_bottomTextBox.Text = "40";
			}

			// The check box starts unchecked, so the coordinate group begins disabled until the
			// user opts in.
			aoiCoordinates.Enabled = _applyAoiCheckBox.Checked;
		
		}

		/// <summary>
		/// KeyPress handler shared by all four boxes; it also lets through minus, point and control
		/// keys such as Backspace, and ValidatingNumber rejects text like "1.2.3" that this filter
		/// lets through.
		/// </summary>
		private void _topTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Only allow digits
			if (char.IsDigit(e.KeyChar) == false && 
				e.KeyChar != '-' &&
				e.KeyChar != '.' &&
				!char.IsControl(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Returns null while the AOI is not applied; otherwise blank boxes become 0 and reversed
		/// ranges are corrected in the boxes themselves before the Rectangle is built in left, top,
		/// right, bottom order.
		/// </summary>
		public GARRALIA.GeoDb.Rectangle AOI
		{
			get
			{
				if (!_applyAoiCheckBox.Checked) return null;
				if (string.IsNullOrEmpty(_leftTextBox.Text)) _leftTextBox.Text = "0";
				if (string.IsNullOrEmpty(_topTextBox.Text)) _topTextBox.Text = "0";
				if (string.IsNullOrEmpty(_rightTextBox.Text)) _rightTextBox.Text = "0";
				if (string.IsNullOrEmpty(_bottomTextBox.Text)) _bottomTextBox.Text = "0";

				// Right may not lie west of left: left -106 with right -110 turns right into -105.
				if (double.Parse(_rightTextBox.Text) < double.Parse(_leftTextBox.Text))
				{
					_rightTextBox.Text = (double.Parse(_leftTextBox.Text) + 1).ToString();
				}
				// Top may not lie below bottom: bottom 45 with top 40 turns top into 46.
				if (double.Parse(_topTextBox.Text) < double.Parse(_bottomTextBox.Text))
				{
					_topTextBox.Text = (double.Parse(_bottomTextBox.Text) + 1).ToString();
				}

				return new GARRALIA.GeoDb.Rectangle(double.Parse(_leftTextBox.Text), double.Parse(_topTextBox.Text), double.Parse(_rightTextBox.Text), double.Parse(_bottomTextBox.Text));
			}
		}

		private void _applyAoiCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			aoiCoordinates.Enabled = _applyAoiCheckBox.Checked;
		}

		private void AoiForm_Leave(object sender, EventArgs e)
		{
			UiState.SaveStateItem(this, "Top", _topTextBox.Text);
			UiState.SaveStateItem(this, "Right", _rightTextBox.Text);
			UiState.SaveStateItem(this, "Bottom", _bottomTextBox.Text);
			UiState.SaveStateItem(this, "Left", _leftTextBox.Text);
		}

		/// <summary>
		/// Validating handler for all four boxes; cancelling keeps focus in the box, and SelectAll
		/// lets the user retype it at once.
		/// </summary>
		private void ValidatingNumber(object sender, CancelEventArgs e)
		{
			double value;
			TextBox box = (TextBox)sender;
			string text = box.Text;
			e.Cancel = !double.TryParse(text, out value);
			if (e.Cancel)
			{
				MessageBox.Show("'" + text + "' is not a valid number.", "Invalid AOI", MessageBoxButtons.OK, MessageBoxIcon.Error);
				box.SelectAll();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{

					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this._topTextBox = new System.Windows.Forms.TextBox();
			this._bottomTextBox = new System.Windows.Forms.TextBox();
			this._rightTextBox = new System.Windows.Forms.TextBox();
			this._leftTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this._applyAoiCheckBox = new System.Windows.Forms.CheckBox();
			this.aoiCoordinates = new System.Windows.Forms.GroupBox();
			this.longitudes = new System.Windows.Forms.GroupBox();
			this.latitudes = new System.Windows.Forms.GroupBox();
			this.aoiCoordinates.SuspendLayout();
			this.longitudes.SuspendLayout();
			this.latitudes.SuspendLayout();
			this.SuspendLayout();
			// 
			// _topTextBox
			// 
			this._topTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._topTextBox.Location = new System.Drawing.Point(56, 21);
			this._topTextBox.Name = "_topTextBox";
			this._topTextBox.Size = new System.Drawing.Size(135, 20);
			this._topTextBox.TabIndex = 2;
			this._topTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatingNumber);
			this._topTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._topTextBox_KeyPress);
			// 
			// _bottomTextBox
			// 
			this._bottomTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._bottomTextBox.Location = new System.Drawing.Point(56, 57);
			this._bottomTextBox.Name = "_bottomTextBox";
			this._bottomTextBox.Size = new System.Drawing.Size(135, 20);
			this._bottomTextBox.TabIndex = 3;
			this._bottomTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatingNumber);
			this._bottomTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._topTextBox_KeyPress);
			// 
			// _rightTextBox
			// 
			this._rightTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._rightTextBox.Location = new System.Drawing.Point(56, 57);
			this._rightTextBox.Name = "_rightTextBox";
			this._rightTextBox.Size = new System.Drawing.Size(135, 20);
			this._rightTextBox.TabIndex = 5;
			this._rightTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatingNumber);
			this._rightTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._topTextBox_KeyPress);
			// 
			// _leftTextBox
			// 
			this._leftTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._leftTextBox.Location = new System.Drawing.Point(56, 21);
			this._leftTextBox.Name = "_leftTextBox";
			this._leftTextBox.Size = new System.Drawing.Size(135, 20);
			this._leftTextBox.TabIndex = 4;
			this._leftTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatingNumber);
			this._leftTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._topTextBox_KeyPress);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(26, 13);
			this.label2.TabIndex = 8;
			this.label2.Text = "Top";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(10, 60);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 13);
			this.label3.TabIndex = 9;
			this.label3.Text = "Bottom";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(10, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(25, 13);
			this.label4.TabIndex = 11;
			this.label4.Text = "Left";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(10, 60);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(32, 13);
			this.label5.TabIndex = 12;
			this.label5.Text = "Right";
			// 
			// _applyAoiCheckBox
			// 
			this._applyAoiCheckBox.AutoSize = true;
			this._applyAoiCheckBox.Location = new System.Drawing.Point(13, 13);
			this._applyAoiCheckBox.Name = "_applyAoiCheckBox";
			this._applyAoiCheckBox.Size = new System.Drawing.Size(188, 17);
			this._applyAoiCheckBox.TabIndex = 1;
			this._applyAoiCheckBox.Text = "Initial Project Area-of-Interest (AOI)";
			this._applyAoiCheckBox.UseVisualStyleBackColor = true;
			this._applyAoiCheckBox.CheckedChanged += new System.EventHandler(this._applyAoiCheckBox_CheckedChanged);
			// 
			// aoiCoordinates
			// 
			this.aoiCoordinates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.aoiCoordinates.Controls.Add(this.longitudes);
			this.aoiCoordinates.Controls.Add(this.latitudes);
			this.aoiCoordinates.Location = new System.Drawing.Point(12, 36);
			this.aoiCoordinates.Name = "aoiCoordinates";
			this.aoiCoordinates.Size = new System.Drawing.Size(220, 220);
			this.aoiCoordinates.TabIndex = 6;
			this.aoiCoordinates.TabStop = false;
			this.aoiCoordinates.Text = "AOI Coordinates";
			// 
			// longitudes
			// 
			this.longitudes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.longitudes.Controls.Add(this.label4);
			this.longitudes.Controls.Add(this._leftTextBox);
			this.longitudes.Controls.Add(this._rightTextBox);
			this.longitudes.Controls.Add(this.label5);
			this.longitudes.Location = new System.Drawing.Point(10, 120);
			this.longitudes.Name = "longitudes";
			this.longitudes.Size = new System.Drawing.Size(200, 90);
			this.longitudes.TabIndex = 10;
			this.longitudes.TabStop = false;
			this.longitudes.Text = "Longitude Range (Positive East)";
			// 
			// latitudes
			// 
			this.latitudes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.latitudes.Controls.Add(this.label2);
			this.latitudes.Controls.Add(this._bottomTextBox);
			this.latitudes.Controls.Add(this._topTextBox);
			this.latitudes.Controls.Add(this.label3);
			this.latitudes.Location = new System.Drawing.Point(10, 20);
			this.latitudes.Name = "latitudes";
			this.latitudes.Size = new System.Drawing.Size(200, 90);
			this.latitudes.TabIndex = 7;
			this.latitudes.TabStop = false;
			this.latitudes.Text = "Latitude Range (Positive North)";
			// 
			// AoiForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(244, 264);
			this.Controls.Add(this.aoiCoordinates);
			this.Controls.Add(this._applyAoiCheckBox);
			this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
			this.HideOnClose = true;
			this.Name = "AoiForm";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRightAutoHide;
			this.TabText = "AOI";
			this.Text = "AOI";
			this.Leave += new System.EventHandler(this.AoiForm_Leave);
			this.aoiCoordinates.ResumeLayout(false);
			this.longitudes.ResumeLayout(false);
			this.longitudes.PerformLayout();
			this.latitudes.ResumeLayout(false);
			this.latitudes.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
