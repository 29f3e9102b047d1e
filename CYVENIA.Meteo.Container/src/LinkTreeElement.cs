/*
 * Tree node for one link, either a top-level port or a hub channel, through which the user assigns
 * a handler and saves or restores that assignment. The context menu switches from LaunchMenu
 * (assign a handler and, for hubs, toggle the interface-block mode that adds one child node per
 * channel) to DeviceMenu (rename, remove) once a handler is attached. A handler is either a form
 * shown as an MDI child of the panel's form or a tree node added under this one. FillXmlElement
 * and LoadFromElement mirror each other so a saved tree rebuilds the same handlers, positions and
 * channels, and Storm events from a form handler drive a beep.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using CYVENIA.Communication;
using CYVENIA.Meteo.Service;

namespace CYVENIA.Meteo.Container
{
    class LinkTreeElement : LinkTreeNode
    {
        /// <summary>
        /// Shown while no handler is attached; item 0 assigns a handler and, only for hubs, item 1
        /// toggles interface-block mode.
        /// </summary>
        ContextMenuStrip LaunchMenu = new ContextMenuStrip();
        /// <summary>
        /// Shown once a handler is attached; item 0 is rename, enabled only for form handlers.
        /// </summary>
        ContextMenuStrip DeviceMenu = new ContextMenuStrip();

        /// <summary>
        /// Last criterion seen from Storm events; null until one arrives and again after a null
        /// criterion.
        /// </summary>
        double? threshold;  // Грозовой порог

        public LinkTreeElement(ILink link)
            :base(link)
        {
            LaunchMenu.Items.Add("Назначить датчик").Click += new EventHandler(AddDeviceMenuItemClick);
            if (link is Hub)
                LaunchMenu.Items.Add("Использовать блок сопряжения").Click += new EventHandler(UseInterfaceBlockMenuItemClick);

            DeviceMenu.Items.Add("Переименовать").Click += new EventHandler(RenameDeviceMenuItemClick);
            DeviceMenu.Items.Add(new ToolStripSeparator());
            DeviceMenu.Items.Add("Удалить").Click += new EventHandler(RemoveDeviceMenuItemClick);

            this.ContextMenuStrip = LaunchMenu;
        }

        void AddDeviceMenuItemClick(object sender, EventArgs e)
        {
            // AddDevice gets no name or XML here, so the handler is created with a null name and
            // null parameters.
            ChoiceDeviceForm choiceForm = new ChoiceDeviceForm(this.link);
            if (choiceForm.ShowDialog() == DialogResult.OK)
                AddDevice(choiceForm.TakenType, null, null);
            choiceForm.Dispose();
        }

        /// <summary>
        /// Добавляет указанный обработчик в дерево
        /// </summary>
        /// <param name="type">Тип обработчика</param>
        void AddDevice(Type type, string name, XmlElement xmlElement)
        {
            try
            {
                // Form handler types need a constructor taking a name, the link and a parameters
                // node; tree-node handler types need one taking only the link.
                if (typeof(Form).IsAssignableFrom(type))    // текущий обработчик является окном
                {
                    new Descriptor(type);

                    iHandler = (IHandler)Activator.CreateInstance(type, name, this.link, (xmlElement != null) ? xmlElement.SelectSingleNode("Handler/Parameters") : null);
                    Form view = (Form)iHandler;
                    view.ControlBox = false;
                    view.MaximizeBox = false;
                    // The user control that holds the tree supplies the MDI parent through its
                    // form, so the tree must already sit in that control.
                    view.MdiParent = ((UserControl)TreeView.Parent).ParentForm;
                    view.Show();
                    view.Move += new EventHandler(view_Move);
                    view.Resize += new EventHandler(view_Resize);
                    this.iHandler.Storm += new EventHandler<StormEventArgs>(iHandler_Storm);

                    // Rename is offered only for form handlers; the tree-node branch disables it.
                    this.DeviceMenu.Items[0].Enabled = true;
                    if (xmlElement != null)
                    {
                        XmlElement handlerElement = (XmlElement)xmlElement.SelectSingleNode("Handler");
                        if (handlerElement != null)
                        {
                            int x, y;
                            // Position and size are each restored only when both of their values
                            // parse; otherwise the form keeps the place and size it was shown
                            // with.
                            if (Int32.TryParse(handlerElement.GetAttribute("x"), out x) && Int32.TryParse(handlerElement.GetAttribute("y"), out y))
                                view.Location = new System.Drawing.Point(x, y);

                            int width, height;
                            if (Int32.TryParse(handlerElement.GetAttribute("width"), out width) && Int32.TryParse(handlerElement.GetAttribute("height"), out height))
                            {

                                view.Size = new System.Drawing.Size(width, height);
                            }
                        }
                    }
                }
                else if (typeof(TreeNode).IsAssignableFrom(type))   // текущий обработчик является элементом дерева
                {
                    this.iHandler = (IHandler)Activator.CreateInstance(type, this.link);
                    TreeNode treeElement = (TreeNode)iHandler;

                    Nodes.Add(treeElement);
                    // Receives the whole connection element, or null when the handler was added
                    // from the menu.
                    iHandler.LoadFromElement(xmlElement);

                    this.DeviceMenu.Items[0].Enabled = false;
                }
                this.Title = new Descriptor(type).ToString(name);
                this.ContextMenuStrip = this.DeviceMenu;
                State = "";

                // The hub is opened only after a handler is attached; RemoveDeviceMenuItemClick
                // closes it again.
                if (link is Hub)
                    ((Hub)link).Open();
            }
            catch (Exception ex)
            {
                // Any failure shows in red on the node; steps already done, such as a form already
                // shown, are not undone.
                Error = ex.Message;
            }
        }

        /// <summary>
        /// Beeps when the criterion moves past the previous one in the direction given by Up.
        /// Example: previous 2, new 3 with Up set beeps; new 1 with Up set does not, yet the stored
        /// value still becomes 1. A first non-null value after null always beeps; a null value
        /// never beeps but resets the stored value.
        /// </summary>
        void iHandler_Storm(object sender, StormEventArgs e)
        {
            if (threshold != e.Criterion)
            {
                if (e.Criterion != null)
                {
                    if (threshold != null)
                    {
                        if (e.Up)
                        {
                            if (e.Criterion > threshold)
                                Custom.Beep();
                        }
                        else if (e.Criterion < threshold)
                            Custom.Beep();
                    }
                    else
                        Custom.Beep();
                }

                threshold = e.Criterion;
            }
        }

        void view_Resize(object sender, EventArgs e)
        {
            // Holding Ctrl snaps the size down to multiples of 5: 643 by 417 becomes 640 by 415.
            if (Control.ModifierKeys == Keys.Control)
            {
                Form window = (Form)sender;
                int width = (window.Size.Width / 5) * 5;
                int height = (window.Size.Height / 5) * 5;
                window.Size = new System.Drawing.Size(width, height);
            }
        }

        void view_Move(object sender, EventArgs e)
        {
            // Holding Ctrl snaps the position with integer division, which truncates toward zero:
            // 123 becomes 120 and -7 becomes -5.
            if (Control.ModifierKeys == Keys.Control)
            {
                Form window = (Form)sender;
                int x = (window.Location.X / 5) * 5;
                int y = (window.Location.Y / 5) * 5;
                window.Location = new System.Drawing.Point(x, y);
            }
        }

        void RenameDeviceMenuItemClick(object sender, EventArgs e)
        {
            // The dialog gets the node text and the current handler name; only OK applies the new
            // name and refreshes the title.
            RenameDialogForm renameDialogForm = new RenameDialogForm(this.Text, iHandler.Name);
            if (renameDialogForm.ShowDialog() == DialogResult.OK)
            {
                iHandler.Name = renameDialogForm.Value;
                this.Title = new Descriptor(iHandler.GetType()).ToString(iHandler.Name);
            }
            renameDialogForm.Dispose();
        }

        /// <summary>
        /// Returns the node to its unassigned state: launch menu, empty title, handler closed and
        /// taken out of the tree, and hub port closed.
        /// </summary>
        void RemoveDeviceMenuItemClick(object sender, EventArgs e)
        {
            this.ContextMenuStrip = LaunchMenu;
            this.Title = "";
            this.State = "";

            if (iHandler != null)
            {
                // Only tree-node handlers sit in Nodes; form handlers are just closed.
                if (iHandler is TreeNode)
                    Nodes.Remove((TreeNode)iHandler);
                iHandler.Close();
                iHandler = null;
            }

            if (link is Hub)
                ((Hub)link).Close();
        }

        /// <summary>
        /// Adds a child node per hub channel and titles the node as an interface block. The mode is
        /// marked by the checked item 1 of LaunchMenu, which UseInterfaceBlockMenuItemClick reads
        /// to decide which way to toggle.
        /// </summary>
        void AddInterfaceBlock()
        {
            Hub repeater = (Hub)link;

            try
            {
                foreach (Channel channel in repeater.Channels)
                    Nodes.Add(new LinkTreeElement(channel));

                this.Title = "Блок сопряжения";
                this.State = "";

                // Hides assigning a handler to the hub itself while its channels are in use.
                LaunchMenu.Items[0].Visible = false;
                ((ToolStripMenuItem)LaunchMenu.Items[1]).Checked = true;

                repeater.Open();
            }
            catch (Exception ex)
            {
                // Channel nodes added before a failure stay in the tree.
                Error = ex.Message;
            }
        }

        

        void UseInterfaceBlockMenuItemClick(object sender, EventArgs e)
        {
            Hub repeater = (Hub)link;

            // The checked state tells which way to toggle: unchecked turns the mode on.
            if (((ToolStripMenuItem)sender).Checked == false)
                AddInterfaceBlock();
            else
            {
                try
                {
                    foreach (LinkTreeNode repeaterTreeElement in Nodes)
                    {
                        // Each child drops its packet subscription, closes its handler and closes
                        // its link if that is a hub, before the nodes are cleared.
                        repeaterTreeElement.Close();
                    }
                    Nodes.Clear();

                    repeater.Close();
                    ((SerialPort)link).BaudRate = 1200;
                    this.Title = "";
                    this.State = "";

                    ((ToolStripMenuItem)sender).Checked = false;
                    // LaunchMenu stays the node's menu in this mode, so this brings back its
                    // assign item.
                    this.ContextMenuStrip.Items[0].Visible = true;
                }
                catch (Exception ex)
                {
                    Error = ex.Message;
                }
            }
        }

        /// <summary>
        /// Сформировать XML Элемент дерева подключений
        /// </summary>
        public XmlElement FillXmlElement(XmlElement xmlElement)
        {
            // Hubs record their link type, plus port name and rate when they are serial ports,
            // since LoadFromXml matches on the name and LoadFromElement reads the rate; channels
            // instead record their index.
            if (link is Hub)
            {
                xmlElement.SetAttribute("type", link.GetType().Name);
                if (link is SerialPort)
                {
                    xmlElement.SetAttribute("name", ((SerialPort)link).PortName);
                    xmlElement.SetAttribute("rate", ((SerialPort)link).BaudRate.ToString());
                }

                // In interface-block mode the element gets one Channel child per channel that had
                // something to save, and is returned only if at least one did.
                if ((Nodes.Count > 0) && (iHandler == null))
                {
                    foreach (LinkTreeElement child in Nodes)
                    {
                        XmlElement channelElement = child.FillXmlElement(xmlElement.OwnerDocument.CreateElement("Channel"));
                        if (channelElement != null)
                            xmlElement.AppendChild(channelElement);
                    }

                    if (xmlElement.ChildNodes.Count > 0)
                        return xmlElement;
                }
            }
            else if (link is Channel)
                xmlElement.SetAttribute("index", ((Channel)link).Index.ToString());

            // Name, position and size are written only for form handlers; the Parameters child is
            // added only when the handler returns one.
            if (iHandler != null)
            {
                XmlElement handlerElement = xmlElement.OwnerDocument.CreateElement("Handler");
                handlerElement.SetAttribute("type", iHandler.GetType().Name);

                if (iHandler is Form)
                {
                    Form view = (Form)iHandler;
                    handlerElement.SetAttribute("name", iHandler.Name);
                    handlerElement.SetAttribute("x", view.Location.X.ToString());
                    handlerElement.SetAttribute("y", view.Location.Y.ToString());
                    handlerElement.SetAttribute("width", view.Size.Width.ToString());
                    handlerElement.SetAttribute("height", view.Size.Height.ToString());
                }

                XmlElement parametersElement = iHandler.FillXmlElement(handlerElement.OwnerDocument.CreateElement("Parameters"));
                if (parametersElement != null)
                    handlerElement.AppendChild(parametersElement);

                xmlElement.AppendChild(handlerElement);
                return xmlElement;
            }

            // Null tells the caller there is nothing to save for this node.
            return null;
        }

        public void LoadFromElement(XmlElement xmlElement)
        {
            // An empty rate leaves the current baud rate; a non-numeric one throws from int.Parse.
            if (xmlElement.GetAttribute("rate").Length > 0)
                ((SerialPort)link).BaudRate = int.Parse(xmlElement.GetAttribute("rate"));

            XmlElement handlerElement = (XmlElement)xmlElement.SelectSingleNode("Handler");
            if (handlerElement != null)
            {
                string type = handlerElement.GetAttribute("type");
                string name = handlerElement.GetAttribute("name");
                if (type.Length > 0)
                {
                    // Resolves the type from its short name, matching the Name written by
                    // FillXmlElement; an unresolved name leaves the node without a handler.
                    Type handlerType = Custom.GetType(type);
                    if (handlerType != null)
                        AddDevice(handlerType, name, xmlElement);
                }
            }
            else
            {
                // Without a Handler element, Channel children mean interface-block mode, which is
                // rebuilt first so the channel nodes exist.
                XmlNodeList channelsElement = xmlElement.GetElementsByTagName("Channel");
                if (channelsElement.Count > 0)
                {
                    AddInterfaceBlock();

                    foreach (XmlElement childElement in channelsElement)
			        {
                        int index;
                        // Index 1 maps to Nodes[0], the channel nodes being in the hub's Channels
                        // order as added by AddInterfaceBlock.
                        if (int.TryParse(childElement.GetAttribute("index"), out index))
                            ((LinkTreeElement)Nodes[index - 1]).LoadFromElement(childElement);
                    }
                }
            }
        }
    }
}
