/*
 * Base tree node that ties a link to an optional handler and shows the link name, title and state
 * joined by colons as its text. State paints the text black and Error red, and both write the same
 * state field. The constructor subscribes to the link's PacketReceived; Close unsubscribes, closes
 * the handler and closes a hub link.
 */
using System;
using System.Windows.Forms;
using CYVENIA.Communication;
using CYVENIA.Meteo.Service;

namespace CYVENIA.Meteo.Container
{
    abstract class LinkTreeNode : TreeNode
    {
        protected ILink link;
        protected IHandler iHandler;

        private void UpdateText()
        {
            // Example: name A, title B and empty state give A: B.
            Text = link.Name;
            Text += title.Length > 0 ? String.Format(": {0}", title) : "";
            Text += state.Length > 0 ? String.Format(": {0}", state) : "";
        }

        protected string Title
        {
            set
            {
                title = value;
                UpdateText();
            }
        }

        protected string title = "";

        protected string State
        {
            set
            {
                // State and Error compare against the same field, so a value equal to the current
                // state changes neither text nor colour.
                if (value != state)
                {
                    state = value;
                    this.ForeColor = System.Drawing.Color.Black;

                    UpdateText();
                }
            }
        }

        protected string Error
        {
            set
            {
                if (value != state)
                {
                    state = value;
                    this.ForeColor = System.Drawing.Color.Red;

                    UpdateText();
                }
            }
        }
        
        protected string state = "";

        public LinkTreeNode(ILink link)
        {
            Text = (this.link = link).Name;
            this.Name = Text;

            this.link.PacketReceived += new EventHandler<ReceiveEventArgs>(PacketReceived);
        } 
        public void Close()
        {
            // A new delegate on the same method and instance removes the one added in the
            // constructor.
            this.link.PacketReceived -= new EventHandler<ReceiveEventArgs>(PacketReceived);

            if (iHandler != null)
            {
                iHandler.Close();
                iHandler = null;
            }

            if (link is Hub)
                ((Hub)link).Close();
        }

        void PacketReceived(object sender, ReceiveEventArgs e)
        {
            // The update is posted to the tree's UI thread, which needs the node to be in a
            // TreeView.
            TreeView.BeginInvoke(new MethodInvoker(delegate
                {
                    try
                    {
                        if (e.Packet != null)
                            State = "Онлайн";
                    }
                    catch (Exception ex)
                    {
                        // Timeout messages in either language still count as online; other
                        // exceptions from reading the packet show as errors.
                        if ((ex.Message != "Время ожидания операции истекло.") && (ex.Message != "The operation has timed out."))
                            Error = ex.Message;
                        else
                            State = "Онлайн";
                    }
                }));
        }
    }
}
