/*
 * User control that lists each serial port found at load time as a connection node and saves or
 * restores the whole setup in an XML file. SaveInXml writes a Settings root holding one Global
 * element (coordinates, UTC flag and country from the shared DataElement), then one Connection
 * element per node that has something to save. LoadFromXml reads this back through SetLongLat and
 * hands each Connection to the node whose name matches. Nodes must already exist for that match,
 * so loading only restores ports the Load event has put in the tree.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using CYVENIA.Communication;
using CYVENIA.Meteo.Service;
using System.IO;
using System.Globalization;

namespace CYVENIA.Meteo.Container			 
{
    public partial class DeviceControlPanel : UserControl
    {
        public DeviceControlPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised only for a left click on the hide picture; the sender passed on is the picture
        /// box.
        /// </summary>
        public event EventHandler HideButtonClock;

        private void TreeConnectionControl_Load(object sender, EventArgs e)
        {
            // At design time the tree stays empty; ports are listed only at run time.
            if (!DesignMode)
            {
                // Заполняем список com-портов
                string[] portsNames = SerialPort.GetPortNames().ToArray();

                // Each node is created with 1200, the same value UseInterfaceBlockMenuItemClick
                // later restores as BaudRate, and is keyed by its link's Name, the key LoadFromXml
                // looks up.
                foreach (string portName in portsNames)
                    TreeConnectionView.Nodes.Add(new LinkTreeElement(new SerialPort(portName, 1200)));
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            if ((e as MouseEventArgs).Button == MouseButtons.Left)
                if (HideButtonClock != null)
                    HideButtonClock(sender, e);
        }

        private void TreeConnectionView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selects the clicked node for any mouse button, so right clicks also change the
            // selection.
            TreeConnectionView.SelectedNode = e.Node;
        }

        public void SetLongLat(decimal longitude, decimal latitude, bool checkutc, string country = null)
        {
            DataElement.Longitude = longitude;
            DataElement.Latitude = latitude;
            DataElement.CheckUTC = checkutc;
            // The time recalculation runs with the current local time before Country is assigned.
            DataElement.TrueTimeCalculation(true, DateTime.Now);
            DataElement.Country = country;
        }

        public void SaveInXml(string filename)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml("<Settings> </Settings>");

            //Глобальные настройки
            XmlElement globalElement = xmlDocument.CreateElement("Global");

            globalElement.SetAttribute("longitude", DataElement.Longitude.ToString(CultureInfo.InvariantCulture));
            globalElement.SetAttribute("latitude", DataElement.Latitude.ToString(CultureInfo.InvariantCulture));
            // bool.ToString gives True or False, which bool.Parse in LoadFromXml accepts back.
            globalElement.SetAttribute("utctime", DataElement.CheckUTC.ToString());
            globalElement.SetAttribute("country", DataElement.Country);
            xmlDocument.DocumentElement.AppendChild(globalElement);

            // Настройки подключений
            foreach (LinkTreeElement linkElement in TreeConnectionView.Nodes)
            {
                // A node returns null when it has neither a handler nor channel data, and such
                // ports are left out of the file.
                XmlElement connectionElement = linkElement.FillXmlElement(xmlDocument.CreateElement("Connection"));
                if (connectionElement != null)
                    xmlDocument.DocumentElement.AppendChild(connectionElement);
            }

            xmlDocument.Save(filename);
        }

        public void LoadFromXml(string filename)
        {
            // A missing file leaves the current settings untouched.
            if (File.Exists(filename))
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(filename);

                // Глобальные настройки
                XmlNode globalElement = xmlDocument.SelectSingleNode("Settings/Global");
                // Each missing attribute falls back to a default: longitude 27.57, latitude 53.90,
                // UTC on, country null. Numbers are parsed with the invariant culture, matching
                // how SaveInXml wrote them.
                SetLongLat(decimal.Parse(globalElement.Attributes["longitude"] == null ? "27.57" : globalElement.Attributes["longitude"].Value, CultureInfo.InvariantCulture), decimal.Parse(globalElement.Attributes["latitude"] == null ? "53.90" : globalElement.Attributes["latitude"].Value, CultureInfo.InvariantCulture), bool.Parse(globalElement.Attributes["utctime"] == null ? "True" : globalElement.Attributes["utctime"].Value), globalElement.Attributes["country"]==null?null:globalElement.Attributes["country"].Value);

                // Настройки подключений
                XmlNodeList connectionsElement = xmlDocument.GetElementsByTagName("Connection");
                foreach (XmlElement connectionElement in connectionsElement)
                {
                    // Looks up the node by the saved name; a port no longer in the tree yields
                    // null and its saved connection is ignored.
                    LinkTreeElement linkElement = (LinkTreeElement)TreeConnectionView.Nodes[connectionElement.GetAttribute("name")];
                    if (linkElement != null)
                        linkElement.LoadFromElement(connectionElement);
                }
            }
        }
    }
}
