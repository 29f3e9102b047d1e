using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CYVENIA.Communication;
using CYVENIA.Meteo.Service;

namespace CYVENIA.Meteo.Container
{
    public partial class ChoiceDeviceForm : Form
    {
        /// <summary>
        /// The list matches devicesListBox.Items index for index. A type is added only after its
        /// label was added.
        /// </summary>
        private List<Type> handlerTypes = new List<Type>();

        public Type TakenType { get; private set; }

        public ChoiceDeviceForm(ILink link)
        {
            InitializeComponent();

            Text = String.Format("Назначить датчик: {0}", link.Name);
            foreach (Type type in Custom.GetHandlerTypes())
            {
                try
                {
                    // Types whose Descriptor throws ArgumentException are left out of the list.
                    devicesListBox.Items.Add(new Descriptor(type).Label);
                    handlerTypes.Add(type);
                }
                catch (ArgumentException)
                {
                }
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // With nothing selected, OK or a double-click leaves the dialog open.
            if (devicesListBox.SelectedIndex < 0)
                return;

            TakenType = handlerTypes[devicesListBox.SelectedIndex];
            DialogResult = DialogResult.OK;
        }
    }
}
