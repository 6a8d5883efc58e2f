/*
 * Lets the user edit a BaseStationSettings object as a list type and an ordered list of station
 * names. m_basestationsettings has to be assigned before the form loads, because the Load handler
 * copies its values into the radio buttons and the list box and fills the combo box with provider
 * names. Add and Remove change only the list box. Only the OK button's Click handler writes the
 * list type and names back, so Cancel leaves the settings as they were.
 */
using System;
using System.Windows.Forms;
using DiffCorr;
using GARRALIA.PostProcessing.Automation;

namespace TalraFen
{
    /// <summary>
    /// Edits the base station inclusion/exclusion list (frmProperties): the list type and the names.
    /// OK writes both into m_basestationsettings; the caller saves it.
    /// </summary>
    public class frmBaseStationList : Form
    {
        /// <summary>
        /// Public so the caller can assign it before the form is shown and read it back after OK.
        /// </summary>
        public BaseStationSettings m_basestationsettings;
        private readonly RadioButton radioButtonInclude = new RadioButton { Text = "Use only the listed base stations", Dock = DockStyle.Top };
        private readonly RadioButton radioButtonExclude = new RadioButton { Text = "Never use the listed base stations", Dock = DockStyle.Top };
        private readonly ComboBox comboBoxProviders = new ComboBox { Dock = DockStyle.Top };
        private readonly ListBox listBoxStations = new ListBox { Dock = DockStyle.Fill };

        public frmBaseStationList()
        {
            Text = "Base Station Inclusion/Exclusion List";
            Button buttonAdd = new Button { Text = "Add", Dock = DockStyle.Top };
            Button buttonRemove = new Button { Text = "Remove", Dock = DockStyle.Bottom };
            Button buttonOK = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Button buttonCancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            buttonAdd.Click += delegate
            {
                string name = comboBoxProviders.Text.Trim();
                // The text is trimmed first. Blank text and a name already in the list are
                // skipped, and because the match is exact, "Base1" and "base1" can both be added.
                if (name.Length > 0 && !listBoxStations.Items.Contains(name)) { listBoxStations.Items.Add(name); }
            };
            buttonRemove.Click += delegate
            {
                if (listBoxStations.SelectedItem != null) { listBoxStations.Items.Remove(listBoxStations.SelectedItem); }
            };
            buttonOK.Click += buttonOK_Click;
            // The Fill list box is added first and so is laid out last, taking whatever space the
            // edge-docked buttons, combo box and radio buttons leave.
            Controls.Add(listBoxStations);
            Controls.Add(buttonAdd);
            Controls.Add(comboBoxProviders);
            Controls.Add(radioButtonExclude);
            Controls.Add(radioButtonInclude);
            Controls.Add(buttonRemove);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            CancelButton = buttonCancel;
            Load += frmBaseStationList_Load;
        }

        private void frmBaseStationList_Load(object sender, EventArgs e)
        {
            radioButtonInclude.Checked = m_basestationsettings.ListType == ListType.Include;
            // Exactly one radio button ends up checked, and any list type other than Include shows
            // as Exclude.
            radioButtonExclude.Checked = !radioButtonInclude.Checked;
            foreach (string name in m_basestationsettings.BaseStations) { listBoxStations.Items.Add(name); }
            // The names the correction engine knows, when it is there.
            BaseProviderManager manager = m_basestationsettings.BaseStations.BaseProviderManager;
            // Without a manager the combo box has no entries, but it still accepts names typed
            // into it.
            if (manager != null)
            {
                BaseProviderSet providers = manager.BaseProviderSet;
                for (int i = 0; i < providers.Count; i++) { comboBoxProviders.Items.Add(providers[i].Name); }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            m_basestationsettings.ListType = radioButtonInclude.Checked ? ListType.Include : ListType.Exclude;
            // Clearing before re-adding replaces the stored names with the list box contents, in
            // the order shown.
            m_basestationsettings.BaseStations.Clear();
            foreach (string name in listBoxStations.Items) { m_basestationsettings.BaseStations.Add(name); }
        }
    }
}
