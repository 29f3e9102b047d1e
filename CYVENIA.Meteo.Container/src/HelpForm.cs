/*
 * Help window that, when it loads, fills its rich text box with RTF content read from an embedded
 * resource through a memory stream.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace CYVENIA.Meteo.Container
{
    public partial class HelpForm : Form
    {
        public HelpForm()
        {
            InitializeComponent();
        }
        
        private void HelpForm_Load(object sender, EventArgs e)
        {
            MemoryStream rtfStream = new MemoryStream(Properties.Resources._1530_100230519_6272_02__TelnerenMeteoCL__);
            richTextBox1.LoadFile(rtfStream, RichTextBoxStreamType.RichText);
        }
    }
}
