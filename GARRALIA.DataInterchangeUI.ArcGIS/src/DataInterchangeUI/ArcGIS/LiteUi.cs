/*
 * Lists every table of every database in the extension's current transfer definition as one grid
 * row with its export and merge flags, and writes the ticked flags back to those tables when OK is
 * clicked. The constructor fills _grid and _tables in step, so row i and _tables[i] are the same
 * table, and Apply depends on that pairing. With no transfer definition loaded the grid stays
 * empty and OK changes nothing; Cancel never calls Apply, so the tables keep their flags.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.ArcGIS
{
	/// <summary>
	/// The reduced solution settings of an ArcExtension licence: which tables of the map's solution
	/// go to the device (export) and come back (merge). Changes apply on OK.
	/// </summary>
	public class LiteUi : FormInheritableUtils
	{
		/// <summary>
		/// Turning off user-added rows keeps the grid free of the blank new-row, so the row count
		/// equals the count of _tables.
		/// </summary>
		private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
		private readonly List<ITable> _tables = new List<ITable>();

		public LiteUi()
		{
			Text = Configuration.OEM.ShortName + " Solution";
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new System.Drawing.Size(480, 360);
			_grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Table", ReadOnly = true });
			_grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Export" });
			_grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Merge" });

			// ExtensionManager.Instance must already be set when this dialog is built.
			TransferDef transferDef = ExtensionManager.Instance.TransferDef;
			if (transferDef != null)
				foreach (Database database in transferDef.Databases)
					foreach (ITable table in database.Tables)
					{
						_tables.Add(table);
						// Cells 1 and 2 start from the table's current Export and Merge values.
						_grid.Rows.Add(database.Name + " / " + table.Name, table.Export, table.Merge);
					}

			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
			buttons.Controls.AddRange(new Control[] { ok, cancel });
			Controls.Add(_grid);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			ok.Click += delegate { Apply(); };
		}

		private void Apply()
		{
			// Commits a checkbox the user is still editing, so its cell holds the new value before
			// it is read.
			_grid.EndEdit();
			for (int i = 0; i < _tables.Count; i++)
			{
				// Index 1 is the Export column and 2 the Merge column, in the order the
				// constructor added them.
				_tables[i].Export = (bool)_grid.Rows[i].Cells[1].Value;
				_tables[i].Merge = (bool)_grid.Rows[i].Cells[2].Value;
			}
		}
	}
}
