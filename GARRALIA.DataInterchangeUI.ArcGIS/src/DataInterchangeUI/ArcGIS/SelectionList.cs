using System.Collections;
using System.Linq;
using System.Windows.Forms;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.ArcGIS
{
	/// <summary>
	/// Lets the user pick one or (with multiSelect) several of the given items; all start selected
	/// when several may be picked.
	/// </summary>
	public class SelectionList : FormInheritableUtils
	{
		private readonly ListBox _listBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

		public SelectionList(string title, IEnumerable items, bool multiSelect)
		{
			Text = title;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(320, 260);
			_listBox.SelectionMode = multiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
			foreach (object item in items)
				_listBox.Items.Add(item);
			if (multiSelect)
				for (int i = 0; i < _listBox.Items.Count; i++)
					_listBox.SetSelected(i, true);

			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
			buttons.Controls.AddRange(new Control[] { ok, cancel });
			Controls.Add(_listBox);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>The picked items, in list order.</summary>
		public object[] SelectedItems { get { return _listBox.SelectedItems.Cast<object>().ToArray(); } }
	}
}
