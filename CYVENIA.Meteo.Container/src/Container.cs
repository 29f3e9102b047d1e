using System;
using System.Windows.Forms;

namespace CYVENIA.Meteo.Container
{
    /// <summary>
    /// Главное окно: панель датчиков и окна приборов внутри.
    /// </summary>
    public partial class Container : Form
    {
        /// <summary>
        /// This is a relative path, so it resolves against the current working directory.
        /// </summary>
        private const string SettingsFile = "Settings.xml";

        public Container()
        {
            InitializeComponent();
        }

        private void Container_Shown(object sender, EventArgs e)
        {
            // Devices are loaded only once the window is shown.
            deviceControlPanel.LoadFromXml(SettingsFile);
        }

        private void Container_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are saved on every close, so the Save menu item is not needed to keep
            // changes.
            deviceControlPanel.SaveInXml(SettingsFile);
        }

        private void saveMenuItem_Click(object sender, EventArgs e)
        {
            deviceControlPanel.SaveInXml(SettingsFile);
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void deviceControlPanel_HideButtonClock(object sender, EventArgs e)
        {
            // The panel is only hidden, so the View menu can show it again.
            deviceControlPanel.Visible = false;
        }

        private void panelMenuItem_Click(object sender, EventArgs e)
        {
            deviceControlPanel.Visible = true;
        }

        private void helpMenuItem_Click(object sender, EventArgs e)
        {
            new HelpForm().Show(this);
        }
    }
}
