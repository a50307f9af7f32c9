/*
 * Lets the user pick a serial port, connect the DAMReader shared with the plugin class and see the
 * result in a status label. Port names are listed once, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MelroNix
{
    public partial class MelroNixGUI : Form
    {
        private DAMReader damReader;
        public MelroNixGUI(DAMReader d)
        {
            InitializeComponent();
            damReader = d;

            // Lists the ports present when the window is built, and the list is not refreshed
            // afterwards.
            String[] ports = System.IO.Ports.SerialPort.GetPortNames();
            comPortComboBox.Items.AddRange(ports);

            // Closing by the user only hides this single window, so that the menu entry can show it again.
            FormClosing += (sender, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        private void connectButton_Click(object sender, EventArgs e)
        {
            // Uses whatever text is in the combo box. The label then shows Connected only if the
            // reader reports a connection after this call returns.
            damReader.Connect(comPortComboBox.Text, 5);
            if (damReader.Connected)
                connectedStatusLabel.Text = "Connected";
            else
                connectedStatusLabel.Text = "Not connected";
        }
    }
}
