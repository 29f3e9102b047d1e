/*
 * Shows a dialog titled with the given caption, with the text box preset to the value; Value
 * returns whatever text it holds later.
 */
using System;
using System.Windows.Forms;

namespace CYVENIA.Meteo.Container
{
    public partial class RenameDialogForm : Form
    {
        public RenameDialogForm(string caption, string value)
        {
            InitializeComponent();

            Text = caption;
            valueTextBox.Text = value;
        }

        public string Value
        {
            get { return valueTextBox.Text; }
        }
    }
}
