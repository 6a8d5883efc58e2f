/*
 * Shows a modal grid dialog for editing the temporary attributes held in an Unbounds collection,
 * opened from a property grid through UnboundTypeEditor. The constructor loads one row per
 * attribute. CellValidating and RowValidating check values while the user types. The OK handler
 * rechecks character lengths, then rewrites the attribute list of the form with the same label in
 * every format of the owning formats collection. Every handler reads cells by position, so all of
 * them rely on the column order set in InitializeComponent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using GARRALIA.DataInterchange;
using GARRALIA.GeoDb;
using GARRALIA.Util;
using FenraVio;
using System.Drawing.Design;

namespace GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors
{
	/// <summary>
	/// DialogResult stays Cancel unless the OK handler gets through writing every matching form.
	/// </summary>
	public class UnboundEditor : Form
	{
		/// <summary>
		/// The collection being edited; its DynamicInputForm label picks which form in each format
		/// receives the edits.
		/// </summary>
		private Unbounds _unbounds;
		private IContainer components;
		private DataGridView _dataGridView;
		private Panel panel1;
		private Button _okButton;
        private Button _cancelButton;
        private Panel panel2;
        private DataGridViewTextBoxColumn _unboundNameColumn;
        private DataGridViewComboBoxColumn _unboundTypeColumn;
        private DataGridViewTextBoxColumn _unboundLengthColumn;
        private DataGridViewTextBoxColumn _decimalLengthColumn;
        private DataGridViewCheckBoxColumn _enableDefaultValueColumn;
        private DataGridViewTextBoxColumn _defaultValueColumn;

        /// <summary>
        /// Combo cells accept only strings from their DataSource, so each stored type is cast to
        /// the enum and shown by name to match Enum.GetNames. DialogResult is preset to Cancel so
        /// that any close other than a finished OK reports Cancel.
        /// </summary>
        public UnboundEditor(Unbounds unbounds)
		{
			this.InitializeComponent();

            this._unboundTypeColumn.DataSource = Enum.GetNames(typeof(GeoDbAttributeType));
            this._unbounds = unbounds;
			this.DialogResult = DialogResult.Cancel;

			for (short i = 0; i < this._unbounds.Count; i++)
			{
				var unbound = this._unbounds[i];

				this._dataGridView.Rows.Add(
					unbound.Name,
                    ((GeoDbAttributeType)unbound.Type).ToString(),
					unbound.FieldLength,
					unbound.DecimalPlaces,
                    unbound.EnableDefaultValue,
                    unbound.DefaultValue);
			}
		}

		private void _okButton_Click(object sender, EventArgs e)
		{
			// Every row is checked before any form is changed, so a rejected length leaves the
			// forms untouched and the dialog open.
			foreach (DataGridViewRow row in this._dataGridView.Rows)
			{
				if (String.IsNullOrEmpty((string)row.Cells[0].Value)) continue;
				// A Character row whose length cell was cleared holds null, which Convert.ToInt32
				// turns into 0, so it fails this test and the dialog stays open.
				if ((sbyte)(GeoDbAttributeType)Enum.Parse(typeof(GeoDbAttributeType), (string)row.Cells[1].Value) == (sbyte)GeoDbAttributeType.Character
					&& Convert.ToInt32(row.Cells[2].Value) < 1)
				{
					string message = "Please enter a length > 0 for the character attribute \"" + (string)row.Cells[0].Value + "\".";
					message += "\n\nTo prevent runtime errors the length of a temporary " +
						"character attribute should match the length of the attribute the value is " +
						"being copied from or sent to.";
					MessageBox.Show(message,
						"Invalid Character Attribute Length",
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
					return;
				}
			}

			// Climbs from the edited form to its format and then to the whole formats collection,
			// so the same edit can be copied into every format.
			IDynamicInputForm currentForm = this._unbounds.DynamicInputForm;
			IDynamicInputForms inputForms = currentForm.DynamicInputForms;
			IFormat format = inputForms.Format;
			IFormats formats = format.Formats;
			// formCount is taken from the edited form's own format and used as the form index
			// bound in each format visited.
			int formCount = inputForms.Count;
			for (int i = 0; i < formats.Count; i++)
			{
				format = formats[i, true];
				inputForms = format.DynamicInputForms;
				for (short j = 0; j < formCount; j++)
				{
					currentForm = inputForms[j, true];

					IUnbounds unbounds = currentForm.Unbounds;
					// Forms are matched by label. The first match in a format has its attribute
					// list cleared and rebuilt from the grid, then break moves on to the next
					// format.
					if (currentForm.Label == this._unbounds.DynamicInputForm.Label)
					{
						unbounds.DeleteAll();
						foreach (DataGridViewRow row in this._dataGridView.Rows)
						{
							// Make sur we are not on the "add new" row, which will have no name
							if (String.IsNullOrEmpty((string)row.Cells[0].Value)) continue;

							var unbound = unbounds.Add();
							unbound.Name = (string)row.Cells[0].Value;
							unbound.Type = (sbyte)(GeoDbAttributeType)Enum.Parse(typeof(GeoDbAttributeType), (string)row.Cells[1].Value);
                            unbound.FieldLength = Convert.ToInt32(row.Cells[2].Value);
                            unbound.DecimalPlaces = Convert.ToInt32(row.Cells[3].Value);
                            unbound.EnableDefaultValue = Convert.ToBoolean(row.Cells[4].Value);
                            // A null default cell skips the assignment, so DefaultValue is not set
                            // on the new attribute.
                            if (row.Cells[5].Value !=null)
                                unbound.DefaultValue = (string)row.Cells[5].Value;
						}
						break;
                    }
                }
            }

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void _dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			DataGridViewColumn col = this._dataGridView.Columns[e.ColumnIndex];

			// Make sure the length columns are integers
			if (col == this._unboundLengthColumn || col == this._decimalLengthColumn)
			{
				int value;
				// Empty input passes here; a null length later reads as 0 in both RowValidating
				// and the OK handler.
				if (e.FormattedValue != null
					&& (string)e.FormattedValue != ""
					&& !int.TryParse(e.FormattedValue.ToString(), out value))
				{
					MessageBox.Show("Please enter a number");
					e.Cancel = true;
				}
			}

            // Rows use NULL cells, rather than empty strings
            if (e.FormattedValue is string
                && String.IsNullOrEmpty((string)e.FormattedValue))
            {
                // Storing null rather than an empty string keeps the blank-name tests and Convert
                // calls in the other handlers consistent: a cleared name reads as empty and a
                // cleared number as 0.
                this._dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = null;
            }
		}

		/// <summary>
		/// Gathers every problem found in the row into one message. Setting Cancel keeps the user
		/// on the row until it validates.
		/// </summary>
		private void _dataGridView_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
		{
			DataGridViewRow row = this._dataGridView.Rows[e.RowIndex];
			string message = "Please fix the following errors:";

            // validate name
            // Make sur we are not on the "add new" row, which will have no name
            if (String.IsNullOrEmpty((string)row.Cells[0].Value)) return;
			// The name is accepted only if CustomConversions.GetCPAllowedName returns it
			// unchanged.
			if (CustomConversions.GetCPAllowedName((string)row.Cells[0].Value)
                != (string)row.Cells[0].Value)
			{
				e.Cancel = true;
				message += "\nPlease enter a valid field name.";
			}

            // validate length
			int length = Convert.ToInt32(row.Cells[2].Value);
            // validate decimal
			int decimalLength = Convert.ToInt32(row.Cells[3].Value);

			// A null check box converts to false, so the per-type default checks below run only
			// when the box is ticked; a null default is tested as the empty string.
			bool defaultKnown = Convert.ToBoolean(row.Cells[4].Value);
			string defaultValue = (string)row.Cells[5].Value ?? "";

            // validate type
			if (row.Cells[1].Value == null)
			{
				e.Cancel = true;
				message += "\nPlease select a data type.";
			}
			else
			{
				GeoDbAttributeType type = (GeoDbAttributeType)Enum.Parse(typeof(GeoDbAttributeType), (string)row.Cells[1].Value);

				switch (type)
				{
					case GeoDbAttributeType.Double:
						double doub;
						if (defaultKnown
							&& !Double.TryParse(defaultValue, out doub))
						{
							e.Cancel = true;
							message += "\nInvalid default value for a double field.";
						}
						row.Cells[2].Value = 8;	// Force double length to 8, since file format may not retain that field property
						break;
					// Make sure default does not exceed length
					case GeoDbAttributeType.Character:
						if (defaultKnown
							&& defaultValue.Length > length)
						{
							e.Cancel = true;
							message += "\nDefault value longer than field length.";
						}
						break;
					case GeoDbAttributeType.DateTime:
					case GeoDbAttributeType.Time:
						if (defaultKnown)
						{
							try
							{
							    // Any exception from the conversion marks the default invalid; the
							    // converted value is discarded.
							    GARRALIAConvert.MidaLiaXMLISODateToSystemDateTime(defaultValue, false);
							}
							catch
							{
								e.Cancel = true;
								message += "\nInvalid default value for a date/time field.";
							}
						}
						break;
					case GeoDbAttributeType.Integer:
						int intValue;
						if (defaultKnown
							&& !Int32.TryParse(defaultValue, out intValue))
						{
							e.Cancel = true;
							message += "\nInvalid default value for a integer field.";
						}
						break;
					case GeoDbAttributeType.Integer64:
						long int64Value;
						if (defaultKnown
							&& !Int64.TryParse(defaultValue, out int64Value))
						{
							e.Cancel = true;
							message += "\nInvalid default value for a integer64 field.";
						}
						break;

					case GeoDbAttributeType.Logic:
						// Accepts T, F, Y, N, True, False, Yes, No, 0 or 1, ignoring case.
						if (defaultKnown
							&& !defaultValue.Equals("T", StringComparison.CurrentCultureIgnoreCase)
							&& !defaultValue.Equals("F", StringComparison.CurrentCultureIgnoreCase)
							&& !defaultValue.Equals("Y", StringComparison.CurrentCultureIgnoreCase)
							&& !defaultValue.Equals("N", StringComparison.CurrentCultureIgnoreCase)
							&& !defaultValue.Equals("True", StringComparison.CurrentCultureIgnoreCase)
							&& !defaultValue.Equals("False", StringComparison.CurrentCultureIgnoreCase)
							&& !defaultValue.Equals("Yes", StringComparison.CurrentCultureIgnoreCase)
							&& !defaultValue.Equals("No", StringComparison.CurrentCultureIgnoreCase)
							&& !defaultValue.Equals("0", StringComparison.CurrentCultureIgnoreCase)
							&& !defaultValue.Equals("1", StringComparison.CurrentCultureIgnoreCase))
						{
							e.Cancel = true;
							message += "\nInvalid default value for a logical field.";
						}
						break;
					case GeoDbAttributeType.Numeric:
						if (defaultKnown)
						{
							// Example: "12.345" with Length 5 and Decimal Length 2 gives parts
							// "12" and "345". Both parse, but the 6 characters exceed 5 and the 3
							// decimals exceed 2, so both messages are added. An empty default
							// gives one empty part, which fails to parse.
							string[] parts = defaultValue.Split(".".ToCharArray());
							if (parts.Length > 0)
							{
								if (parts.Length > 2)
								{
									e.Cancel = true;
									message += "\nInvalid default value for a numeric field.";
								}
								foreach (string part in parts)
								{
									long value;
									if (!Int64.TryParse(part, out value))
									{
										e.Cancel = true;
										message += "\nInvalid default value for a numeric field.";
									}
								}

								if (defaultValue.Length > length)
								{
									e.Cancel = true;
									message += "\nDefault value longer than field length.";
								}
								if (parts.Length > 1
                                   && parts[1].Length > decimalLength)
								{
									e.Cancel = true;
									message += "\nDefault value has more decimal places than field.";
								}
							}
						}
						break;
					case GeoDbAttributeType.Guid:
						if (defaultKnown)
						{
							try
							{
								// Only the constructor's exception matters; a malformed string
								// throws and marks the row invalid.
								new Guid(defaultValue);
							}
							catch
							{
								e.Cancel = true;
								message += "\nInvalid default value for a GUID field.";
							}
						}
						break;
				}
			}

		    if (e.Cancel)
		    {
		        MessageBox.Show(message, "Validation Errors");
		    }
		}

		/// <summary>
		/// CausesValidation is false on this button, so it closes even while a row fails
		/// validation. Nothing has been written to the forms yet, and the preset Cancel result is
		/// returned.
		/// </summary>
		private void _cancelButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The columns are added in the order name, type, length, decimals, enable-default and
		/// default. These positions are the cell indices 0 to 5 that every handler reads.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			this._dataGridView = new DataGridView();
			this._unboundNameColumn = new DataGridViewTextBoxColumn();
			this._unboundTypeColumn = new DataGridViewComboBoxColumn();
			this._unboundLengthColumn = new DataGridViewTextBoxColumn();
			this._decimalLengthColumn = new DataGridViewTextBoxColumn();
			this._enableDefaultValueColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this._defaultValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panel1 = new Panel();
			this._okButton = new Button();
			this._cancelButton = new Button();
			this.panel2 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// _dataGridView
			// 
			this._dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this._dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._unboundNameColumn,
            this._unboundTypeColumn,
            this._unboundLengthColumn,
            this._decimalLengthColumn,
            this._enableDefaultValueColumn,
            this._defaultValueColumn});
			this._dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._dataGridView.Location = new System.Drawing.Point(0, 0);
			this._dataGridView.Name = "_dataGridView";
			this._dataGridView.Size = new System.Drawing.Size(929, 217);
			this._dataGridView.TabIndex = 0;
			this._dataGridView.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this._dataGridView_RowValidating);
			this._dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this._dataGridView_CellValidating);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._okButton);
			this.panel1.Controls.Add(this._cancelButton);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 217);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(929, 36);
			this.panel1.TabIndex = 1;
			// 
			// _okButton
			// 
			this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._okButton.Location = new System.Drawing.Point(761, 6);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(75, 23);
			this._okButton.TabIndex = 1;
			this._okButton.Text = "OK";
			this._okButton.UseVisualStyleBackColor = true;
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._cancelButton.CausesValidation = false;
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(842, 6);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(75, 23);
			this._cancelButton.TabIndex = 0;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this._dataGridView);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(929, 217);
			this.panel2.TabIndex = 2;
			// 
			// _unboundNameColumn
			// 
			this._unboundNameColumn.HeaderText = "Name";
			this._unboundNameColumn.Name = "_unboundNameColumn";
			// 
			// _unboundTypeColumn
			// 
			this._unboundTypeColumn.HeaderText = "Data Type";
			this._unboundTypeColumn.Name = "_unboundTypeColumn";
			// 
			// _unboundLengthColumn
			// 
			dataGridViewCellStyle.Format = "N0";
			dataGridViewCellStyle.NullValue = null;
			this._unboundLengthColumn.DefaultCellStyle = dataGridViewCellStyle;
			this._unboundLengthColumn.HeaderText = "Length";
			this._unboundLengthColumn.Name = "_unboundLengthColumn";
			// 
			// _decimalLengthColumn
			// 
			dataGridViewCellStyle1.Format = "N0";
			dataGridViewCellStyle1.NullValue = null;
			this._decimalLengthColumn.DefaultCellStyle = dataGridViewCellStyle1;
			this._decimalLengthColumn.HeaderText = "Decimal Length";
			this._decimalLengthColumn.Name = "_decimalLengthColumn";
			// 
			// _enableDefaultValueColumn
			// 
			this._enableDefaultValueColumn.HeaderText = "Enable Default Value";
			this._enableDefaultValueColumn.Name = "_enableDefaultValueColumn";
			// 
			// _defaultValueColumn
			// 
			this._defaultValueColumn.HeaderText = "Default Value";
			this._defaultValueColumn.Name = "_defaultValueColumn";
			// 
			// UnboundEditor
			// 
			this.AcceptButton = this._okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(929, 253);
			this.ControlBox = false;
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "UnboundEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Temporary Attributes";
			((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}

	/// <summary>
	/// Lets a property grid open UnboundEditor as a modal dialog for a FormWrapper's Unbounds.
	/// </summary>
	internal class UnboundTypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// context.Instance must be a FormWrapper. Edits reach the forms through the dialog's
			// OK handler, not through the returned null.
			var unboundEditor = new UnboundEditor(((FormWrapper)context.Instance).Unbounds);
			unboundEditor.ShowDialog();
			return null;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
