/*
 * Shows and edits the server's port name and its two baud rates. The constructor fills the lists
 * and shows the server's current values before it hooks the change events, so filling the controls
 * applies nothing. Each edit goes straight to RK512CommServer.ChangeSettings. Its
 * ConfigurationChanged event comes back into ShowSettings, and the _showing flag stops that refill
 * from applying again. Release unhooks the panel from the server.
 */
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Norvatec.RK512CommServer.Common;

namespace Norvatec.CommDtm.RK512CommServer
{
    /// <summary>The panel of the port settings function: port and the two baud rates, applied at the next opening of the line.</summary>
    internal sealed class PortSettingsControl : UserControl, IRK512CommServerPresentationObject
    {
        /// <summary>
        /// These are boxed ints, so SelectedItem can match the server's int values and Apply can
        /// cast it straight back to int.
        /// </summary>
        private static readonly object[] BaudRates = { 9600, 19200, 38400, 57600, 115200 };

        private readonly RK512CommServer _server;
        /// <summary>
        /// Unlike the baud rate lists, this is not a drop-down list, so a port name outside the
        /// list can be typed. Each change of the text is applied at once.
        /// </summary>
        private readonly ComboBox _port = new ComboBox { Dock = DockStyle.Fill };
        private readonly ComboBox _lastBaudRate = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _auxBaudRate = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// True while ShowSettings writes the server's values into the controls. Apply does nothing
        /// then, so the refill caused by ConfigurationChanged does not call ChangeSettings again.
        /// </summary>
        private bool _showing;

        public PortSettingsControl(RK512CommServer server)
        {
            _server = server;
            // Lists the serial ports present on the machine, followed by the two simulator port
            // names.
            _port.Items.AddRange(SerialPort.GetPortNames().Concat(new[] { RK512CommServer.SimulatorPortName, RK512CommServer.SimulatorFlexiLinkPortName }).Cast<object>().ToArray());
            _lastBaudRate.Items.AddRange(BaudRates);
            _auxBaudRate.Items.AddRange(BaudRates);
            var table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            AddRow(table, "Port", _port);
            AddRow(table, "Baud rate", _lastBaudRate);
            AddRow(table, "Auxiliary baud rate", _auxBaudRate);
            Controls.Add(table);
            MinimumSize = new System.Drawing.Size(300, 100);
            ShowSettings();
            _port.TextChanged += (s, e) => Apply();
            _lastBaudRate.SelectedIndexChanged += (s, e) => Apply();
            _auxBaudRate.SelectedIndexChanged += (s, e) => Apply();
            _server.ConfigurationChanged += ShowSettings;
        }

        public Control Control => this;

        public bool ReadOnly
        {
            set => _port.Enabled = _lastBaudRate.Enabled = _auxBaudRate.Enabled = !value;
        }

        internal void Release() => _server.ConfigurationChanged -= ShowSettings;

        private static void AddRow(TableLayoutPanel table, string text, Control control)
        {
            table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        private void ShowSettings()
        {
            // ConfigurationChanged can be raised on the server's thread, for example when
            // OpenCommunication falls back to the auxiliary baud rate, so the refill is moved to
            // the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ShowSettings));
                return;
            }
            _showing = true;
            _port.Text = _server.PortName;
            _lastBaudRate.SelectedItem = _server.LastBaudRate;
            _auxBaudRate.SelectedItem = _server.AuxBaudRate;
            _showing = false;
        }

        private void Apply()
        {
            // Applies only a complete set: a non-empty port text and a selected item in both baud
            // rate lists.
            if (!_showing && _port.Text.Length > 0 && _lastBaudRate.SelectedItem != null && _auxBaudRate.SelectedItem != null)
                _server.ChangeSettings(_port.Text, (int)_lastBaudRate.SelectedItem, (int)_auxBaudRate.SelectedItem);
        }
    }
}
