/*
 * Runs UI-level tests on the main Container window through its real controls. The constructor
 * enters the working folder and deletes Settings.xml. Start can write a settings file made of a
 * Global element and the caller's connection XML, then it shows the window and finds the tree
 * view. The Node and Port properties use reflection to reach the tree node named after the pty and
 * the SerialPort held in that node. Tests click menu items, let dialog callbacks fill in fields,
 * and compare tree text, MDI windows, port state and the saved settings file. Two small IHandler
 * types serve as handler kinds the container must reject or place in the tree.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CYVENIA.Communication;
using CYVENIA.Meteo.Container;
using CYVENIA.Meteo.D6272;
using CYVENIA.Meteo.Service;
using Xunit;

namespace CYVENIA.Tests
{
    /// <summary>
    /// A Form handler that has no Description attribute. HandlerTypesAreFoundByNameAndNeedALabel
    /// expects adding it to mark the node red, put the type name in the node text and open no
    /// window.
    /// </summary>
    public class UnlabelledHandler : Form, IHandler
    {
        public UnlabelledHandler(string name, ILink link, XmlElement parameters) { }
        string IHandler.Name { get; set; }
        void IHandler.Close() { }
        public XmlElement FillXmlElement(XmlElement xmlElement) { return xmlElement; }
        public void LoadFromElement(XmlElement xmlElement) { }
        public event EventHandler<StormEventArgs> Storm;
    }

    /// <summary>
    /// A TreeNode handler with a Description. TreeNodeHandlerLeavesTheTreeWhenRemoved expects it to
    /// appear as a child of the port node rather than as an MDI window.
    /// </summary>
    [System.ComponentModel.Description("Узел")]
    public class NodeHandler : TreeNode, IHandler
    {
        public NodeHandler(ILink link) { }
        string IHandler.Name { get; set; }
        void IHandler.Close() { }
        public XmlElement FillXmlElement(XmlElement xmlElement) { return xmlElement; }
        public void LoadFromElement(XmlElement xmlElement) { }
        public event EventHandler<StormEventArgs> Storm;
    }

    public class ContainerTests : IDisposable
    {
        /// <summary>
        /// A D6272Form handler with a name, window bounds, day thresholds 2000 and 2500 from 08:00,
        /// and four night thresholds from 20:00. The same text serves as settings input and as the
        /// expected saved output.
        /// </summary>
        const string Handler = "<Handler type='D6272Form' name='Мачта' x='30' y='20' width='340' height='360'><Parameters><Criteria><Day time='08:00:00'><Threshold>2000</Threshold><Threshold>2500</Threshold></Day><Night time='20:00:00'><Threshold>500</Threshold><Threshold>1000</Threshold><Threshold>1500</Threshold><Threshold>2000</Threshold></Night></Criteria></Parameters></Handler>";
        readonly FileStream peer = Pty.OpenPeer();
        Container container;
        TreeView tree;

        public ContainerTests()
        {
            // Each test starts with no Settings.xml, so Start() without arguments shows ports with
            // nothing assigned.
            WorkingFolder.Enter();
            File.Delete("Settings.xml");
        }

        public void Dispose()
        {
            peer.Dispose();
            // container stays null when a test fails or ends before calling Start.
            if (container == null)
                return;
            // The cast requires every top-level tree node to be a LinkTreeNode.
            foreach (TreeNode node in Tree.Nodes)
                ((LinkTreeNode)node).Close();
            container.Dispose();
        }

        TreeView Tree
        {
            // Found once by control name with a recursive search; Single throws if there is none
            // or more than one.
            get { return tree ?? (tree = (TreeView)container.Controls.Find("TreeConnectionView", true).Single()); }
        }

        LinkTreeElement Node
        {
            get { return (LinkTreeElement)Tree.Nodes[Pty.PortName]; }
        }

        SerialPort Port
        {
            // The private link field is declared on LinkTreeNode, so it is looked up on that type.
            // A private field of a base type is not returned by GetField on a derived type.
            get { return (SerialPort)typeof(LinkTreeNode).GetField("link", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Node); }
        }

        void Start(string settings = null)
        {
            // Coordinates and country come first in a Global element, followed by the caller's
            // connection markup inside one Settings root.
            if (settings != null)
                File.WriteAllText("Settings.xml", "<Settings><Global longitude='30.5' latitude='50.45' utctime='False' country='UA' />" + settings + "</Settings>");
            container = new Container();
            container.Show();
            Ui.Pump();
            tree = Tree;
        }

        static string Normalize(string xml)
        {
            // Reparsing both sides makes quoting and whitespace irrelevant. For example, name='x'
            // and name="x" give the same OuterXml.
            var document = new XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement.OuterXml;
        }

        [Fact]
        public void MainWindowListsThePortsSortedAt1200Baud()
        {
            Start();
            var names = Tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
            Assert.Contains(Pty.PortName, names);
            // The tree lists ports in GetPortNames order. A port without saved settings opens at
            // 1200 baud.
            Assert.Equal(SerialPort.GetPortNames(), names);
            Assert.Equal(1200, Port.BaudRate);
        }

        [Fact]
        public void SensorIsAssignedFromThePortMenuAndShowsOnline()
        {
            Start();
            // The callback picks D6272 in the device list and confirms. It is registered before
            // the menu click that opens the dialog.
            Ui.WhenShown<ChoiceDeviceForm>(dialog =>
            {
                var list = (ListBox)dialog.Controls.Find("devicesListBox", true).Single();
                list.SelectedIndex = list.Items.IndexOf("D6272");
                ((Button)dialog.Controls.Find("okButton", true).Single()).PerformClick();
            });
            // On a port with no device, the first context item is the assign-sensor command.
            Node.ContextMenuStrip.Items[0].PerformClick();

            var window = (D6272Form)container.MdiChildren.Single();
            Assert.Equal(Pty.PortName + ": D6272", Node.Text);
            Assert.True(Pty.IsOpen(Port));

            var average = window.Controls.Find("averageLabel", true).Single();
            var threshold = typeof(LinkTreeElement).GetField("threshold", BindingFlags.Instance | BindingFlags.NonPublic);
            // A two-second timeout makes the later silence turn into a timeout message quickly.
            Port.ReceiveTimeout = TimeSpan.FromSeconds(2);
            Pty.Send(peer, Pty.D6272Frame(D6272Tests.Packet('1', "01500", "-----", "-----", "000000000000")));
            // Waits up to ten seconds until the node shows online, the average label shows 1500
            // and the private threshold field reads 2000.
            Ui.Pump(10000, () => Node.Text.EndsWith("Онлайн") && average.Text == "1500" && (double?)threshold.GetValue(Node) == 2000);
            Assert.Equal(Pty.PortName + ": D6272: Онлайн", Node.Text);
            Assert.Equal("1500", average.Text);
            Assert.Equal(2000, (double?)threshold.GetValue(Node));

            // The expected text is built from a fresh exception's Message, so the test does not
            // depend on its wording.
            var timedOut = Pty.PortName + ": D6272: " + new ReceiveTimeoutException().Message;
            Ui.Pump(10000, () => Node.Text == timedOut);
            Assert.Equal(System.Drawing.Color.Red, Node.ForeColor);
            Assert.Equal(timedOut, Node.Text);
        }

        [Fact]
        public void SettingsOpenTheWindowAndAreSavedBackOnExit()
        {
            // rate='2400' overrides the 1200 default, and the same connection text is expected
            // back after the window closes.
            var connection = "<Connection type='SerialPort' name='" + Pty.PortName + "' rate='2400'>" + Handler + "</Connection>";
            Start(connection);

            Assert.Equal(Pty.PortName + ": D6272 (Мачта)", Node.Text);
            var window = container.MdiChildren.Single();
            Assert.Equal(new System.Drawing.Point(30, 20), window.Location);
            Assert.Equal(new System.Drawing.Size(340, 360), window.Size);
            Assert.Equal("D6272 (Мачта)", window.Text);
            Assert.Equal(Pty.PortName + ": D6272 (Мачта)", Node.Text);
            Assert.True(Pty.IsOpen(Port));
            Assert.Equal(2400, Port.BaudRate);

            // Closing the container writes Settings.xml, and the normalized comparison shows it
            // matches what was loaded.
            container.Close();
            Assert.Equal(Normalize("<Settings><Global longitude='30.5' latitude='50.45' utctime='False' country='UA' />" + connection + "</Settings>"), Normalize(File.ReadAllText("Settings.xml")));
        }

        [Fact]
        public void HubWithSensorOnChannelThreeComesBackAndIsTornDown()
        {
            // Wrapping the handler in Channel index='3' turns the port into a hub with eight child
            // nodes named Канал 1 to Канал 8. Index 3 lands on Nodes[2] because the names count
            // from one.
            var connection = "<Connection type='SerialPort' name='" + Pty.PortName + "' rate='1200'><Channel index='3'>" + Handler + "</Channel></Connection>";
            Start(connection);

            Assert.Equal(Pty.PortName + ": Блок сопряжения", Node.Text);
            Assert.Equal(Enumerable.Range(1, 8).Select(i => "Канал " + i).ToArray(), Node.Nodes.Cast<TreeNode>().Select(n => n.Name).ToArray());
            Assert.Equal("Канал 3: D6272 (Мачта)", Node.Nodes[2].Text);
            Assert.True(Pty.IsOpen(Port));

            ((ToolStripMenuItem)((ToolStripMenuItem)container.MainMenuStrip.Items[0]).DropDownItems[0]).PerformClick();
            // The first item of the first main menu saves the settings without closing, and the
            // result equals the input.
            Assert.Equal(Normalize("<Settings><Global longitude='30.5' latitude='50.45' utctime='False' country='UA' />" + connection + "</Settings>"), Normalize(File.ReadAllText("Settings.xml")));

            // LaunchMenu is a private menu; its second item is the hub toggle, checked while the
            // hub is in use. Unchecking it removes the channel nodes and windows, restores the
            // bare port name and closes the port.
            var useHub = (ToolStripMenuItem)((ContextMenuStrip)typeof(LinkTreeElement).GetField("LaunchMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Node)).Items[1];
            Assert.True(useHub.Checked);
            useHub.PerformClick();
            Assert.Empty(Node.Nodes);
            Assert.Empty(container.MdiChildren);
            Assert.Equal(Pty.PortName, Node.Text);
            Assert.False(Pty.IsOpen(Port));
        }

        [Fact]
        public void DeviceIsRenamedAndRemoved()
        {
            Start("<Connection type='SerialPort' name='" + Pty.PortName + "' rate='1200'>" + Handler + "</Connection>");
            var window = container.MdiChildren.Single();

            // The callback types a new name and confirms. Both the window title and the node text
            // take the new name.
            Ui.WhenShown<RenameDialogForm>(dialog =>
            {
                dialog.Controls.Find("valueTextBox", true).Single().Text = "Полоса";
                ((Button)dialog.Controls.Find("okButton", true).Single()).PerformClick();
            });
            // With a device assigned, the first context item renames it, whereas on an empty port
            // the same position assigns a sensor.
            Node.ContextMenuStrip.Items[0].PerformClick();
            Assert.Equal("D6272 (Полоса)", window.Text);
            Assert.Equal(Pty.PortName + ": D6272 (Полоса)", Node.Text);

            // The third context item removes the device: its window is disposed, the node text
            // returns to the port name and the port closes.
            Node.ContextMenuStrip.Items[2].PerformClick();
            Assert.True(window.IsDisposed);
            Assert.Empty(container.MdiChildren);
            Assert.Equal(Pty.PortName, Node.Text);
            Assert.False(Pty.IsOpen(Port));
        }

        [Fact]
        public void TreeNodeHandlerLeavesTheTreeWhenRemoved()
        {
            // A handler element with only a type and no parameters is enough for NodeHandler,
            // which lands as the node's only child.
            Start("<Connection type='SerialPort' name='" + Pty.PortName + "' rate='1200'><Handler type='NodeHandler' /></Connection>");
            Assert.IsType<NodeHandler>(Node.Nodes.Cast<TreeNode>().Single());

            Node.ContextMenuStrip.Items[2].PerformClick();
            Assert.Empty(Node.Nodes);
        }

        [Fact]
        public void HandlerTypesAreFoundByNameAndNeedALabel()
        {
            // Handler types are resolved by simple class name; an unknown name gives null rather
            // than an exception.
            Assert.Equal(typeof(D6272Form), CYVENIA.Meteo.Container.Custom.GetType("D6272Form"));
            Assert.Null(CYVENIA.Meteo.Container.Custom.GetType("SL03"));

            Start();
            // AddDevice is private and is called with null name and parameters. The unlabelled
            // type is refused: the node turns red, names the type and opens no window.
            typeof(LinkTreeElement).GetMethod("AddDevice", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Node, new object[] { typeof(UnlabelledHandler), null, null });
            Assert.Equal(System.Drawing.Color.Red, Node.ForeColor);
            Assert.Contains("UnlabelledHandler", Node.Text);
            Assert.Empty(container.MdiChildren);
        }

        [Fact]
        public void PanelHidesWithItsImageAndHelpShowsTheText()
        {
            Start();
            var panel = container.Controls.OfType<DeviceControlPanel>().Single();
            var hide = panel.Controls.Find("pictureBox1", true).Single();
            // OnClick is protected, so it is invoked through reflection to click the panel's
            // picture, which hides the panel. The first item of the second main menu shows it
            // again.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(hide, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
            Assert.False(panel.Visible);
            ((ToolStripMenuItem)((ToolStripMenuItem)container.MainMenuStrip.Items[1]).DropDownItems[0]).PerformClick();
            Assert.True(panel.Visible);

            ((ToolStripMenuItem)container.MainMenuStrip.Items[2]).PerformClick();
            // Help opens as a form owned by the container. Its text mentions the assign-sensor
            // command.
            var help = container.OwnedForms.OfType<HelpForm>().Single();
            Assert.Contains("Назначить датчик", help.Controls.Find("richTextBox1", true).Single().Text);
            help.Close();
        }
    }
}
