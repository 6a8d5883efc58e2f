/*
 * A wizard page for editing serial-port settings through five drop-down lists on a panel that the
 * wizard dialog hosts. ShowSettings fills the lists from an ISerialPort, and StoreSettings writes
 * the choices back into that same object. When SetObjects is given a realtime profile, the page
 * edits the COM connection of the profile's device, or a new one. On Next or Finish, Deactivate
 * stores the choices and gives that connection to the device. Port names come from AddPorts or,
 * when it was never called, from the machine's serial ports.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.Wizards.ComPort
{
    /// <summary>
    /// Wizard page for the settings of a serial port: port, baud rate, data bits, parity and stop bits.
    /// Edits PortSettings, or the COM connection of the profile handed in with SetObjects.
    /// </summary>
    internal class ComPortSettingsWizardPage : Form, IWizardPage
    {
        /// <summary>
        /// The offered baud rates. A port whose rate isn't among them gets that rate appended in
        /// ShowSettings, so it can still be selected.
        /// </summary>
        private static readonly int[] s_arrBaudrates = { 4800, 9600, 19200, 38400, 57600, 115200 };

        private readonly Panel pnlPage = new Panel();
        private readonly Label lblTitle = new Label();
        private readonly ComboBox cmbPort = new ComboBox();
        private readonly ComboBox cmbBaudrate = new ComboBox();
        private readonly ComboBox cmbDatabits = new ComboBox();
        private readonly ComboBox cmbParity = new ComboBox();
        private readonly ComboBox cmbStopbits = new ComboBox();
        private ISerialPort m_portSettings;
        private IRealtimeProfile m_rtProfile;
        /// <summary>
        /// Set by AddPorts; once true, ShowSettings no longer fills the port list from the machine.
        /// </summary>
        private bool m_bPortsAdded;

        public ComPortSettingsWizardPage()
        {
            pnlPage.Dock = DockStyle.Fill;
            lblTitle.SetBounds(8, 8, 220, 20);
            pnlPage.Controls.Add(lblTitle);
            ComboBox[] arrCombos = { cmbPort, cmbBaudrate, cmbDatabits, cmbParity, cmbStopbits };
            string[] arrLabels = { Resource.Port, "Baud rate", "Data bits", "Parity", "Stop bits" };
            for (int i = 0; i < arrCombos.Length; i++)
            {
                Label lbl = new Label();
                lbl.Text = arrLabels[i];
                // Rows are 28 px apart, with row i's label at y = 36 + 28i. The stop-bits row (i =
                // 4) is at 148, and its combo sits 2 px higher at 146.
                lbl.SetBounds(8, 36 + i * 28, 90, 20);
                arrCombos[i].DropDownStyle = ComboBoxStyle.DropDownList;
                arrCombos[i].SetBounds(100, 34 + i * 28, 128, 21);
                pnlPage.Controls.Add(lbl);
                pnlPage.Controls.Add(arrCombos[i]);
            }
            foreach (int n in s_arrBaudrates) cmbBaudrate.Items.Add(n);
            // Data bits 5 to 8 are added as boxed ints, so selecting DataBits matches them by
            // value.
            for (int n = 5; n <= 8; n++) cmbDatabits.Items.Add(n);
            foreach (object o in Enum.GetValues(typeof(SerialPortParity))) cmbParity.Items.Add(o);
            foreach (object o in Enum.GetValues(typeof(SerialPortStopBits))) cmbStopbits.Items.Add(o);
            Controls.Add(pnlPage);
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public bool EnablePortSelection
        {
            get { return cmbPort.Enabled; }
            set { cmbPort.Enabled = value; }
        }

        public void AddPorts(ListItem[] arrItems)
        {
            m_bPortsAdded = true;
            foreach (ListItem item in arrItems) cmbPort.Items.Add(item);
        }

        public ISerialPort PortSettings
        {
            get { return m_portSettings; }
            set { m_portSettings = value; ShowSettings(); }
        }

        private void ShowSettings()
        {
            // Machine ports are listed only when AddPorts was never called and the list is still
            // empty, so repeated activations don't add them twice.
            if (!m_bPortsAdded && cmbPort.Items.Count == 0)
                foreach (string strPort in SerialPort.GetPortNames())
                    cmbPort.Items.Add(new ListItem(strPort, strPort));
            if (m_portSettings == null) return;
            ListItem port = new ListItem(m_portSettings.PortName, m_portSettings.PortName);
            // If the new item isn't found, an existing item with the same text is used instead.
            // Only when none exists is the port name added, so a port the machine doesn't report
            // can still be shown.
            if (!cmbPort.Items.Contains(port))
            {
                foreach (ListItem item in cmbPort.Items)
                    if (item.Text == m_portSettings.PortName) port = item;
                if (!cmbPort.Items.Contains(port)) cmbPort.Items.Add(port);
            }
            cmbPort.SelectedItem = port;
            if (!cmbBaudrate.Items.Contains(m_portSettings.BaudRate)) cmbBaudrate.Items.Add(m_portSettings.BaudRate);
            cmbBaudrate.SelectedItem = m_portSettings.BaudRate;
            cmbDatabits.SelectedItem = m_portSettings.DataBits;
            cmbParity.SelectedItem = m_portSettings.Parity;
            cmbStopbits.SelectedItem = m_portSettings.StopBits;
        }

        private void StoreSettings()
        {
            if (m_portSettings == null) return;
            // The port name is written only while port selection is enabled, so a page with it
            // disabled keeps the original name.
            if (cmbPort.Enabled && cmbPort.SelectedItem != null)
                m_portSettings.PortName = ((ListItem)cmbPort.SelectedItem).Text;
            if (cmbBaudrate.SelectedItem != null) m_portSettings.BaudRate = (int)cmbBaudrate.SelectedItem;
            if (cmbDatabits.SelectedItem != null) m_portSettings.DataBits = (int)cmbDatabits.SelectedItem;
            if (cmbParity.SelectedItem != null) m_portSettings.Parity = (SerialPortParity)cmbParity.SelectedItem;
            if (cmbStopbits.SelectedItem != null) m_portSettings.StopBits = (SerialPortStopBits)cmbStopbits.SelectedItem;
        }

        #region IWizardPage

        public IWizard Wizard { get { return null; } }

        /// <summary>
        /// The panel's handle, not the form's; this is what the wizard dialog hosts.
        /// </summary>
        public IntPtr WindowHandle { get { return pnlPage.Handle; } }

        /// <summary>
        /// Hides Form.Parent. Assigning a parent moves only the panel, so the dialog shows the
        /// panel without the form around it.
        /// </summary>
        public new Control Parent { set { pnlPage.Parent = value; } }

        public bool HasWizard() { return false; }

        public void SetObjects(object[] arrObject)
        {
            foreach (object obj in arrObject)
            {
                if (obj is IRealtimeProfile)
                {
                    m_rtProfile = (IRealtimeProfile)obj;
                    ComPortConnection conn = m_rtProfile.Device == null ? null : m_rtProfile.Device.DeviceConnection as ComPortConnection;
                    // A profile with no device, or with a connection that isn't a
                    // ComPortConnection, is given a new default ComPortConnection. That connection
                    // reaches the profile only in Deactivate, and only if the profile has a
                    // device.
                    PortSettings = conn ?? new ComPortConnection();
                }
            }
        }

        public void Activate()
        {
            ShowSettings();
        }

        public bool Deactivate(PageNavigationType eType)
        {
            // Back and Cancel leave the settings object untouched, since only StoreSettings writes
            // to it. The page always allows navigation by returning true.
            if (eType == PageNavigationType.Next || eType == PageNavigationType.Finish)
            {
                StoreSettings();
                // This assignment matters when SetObjects created a new connection; when the
                // connection came from the device, it is the same object already.
                if (m_rtProfile != null && m_rtProfile.Device != null && m_portSettings is ComPortConnection)
                    m_rtProfile.Device.DeviceConnection = (ComPortConnection)m_portSettings;
            }
            return true;
        }

        #endregion
    }
}
