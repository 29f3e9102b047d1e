/*
 * Sends control commands to an instrument over a link. Each button asks the instrument for a
 * packet, and Send writes it to the link. The label shows success or the exception message.
 */
using System;
using System.Windows.Forms;
using CYVENIA.Communication;
using CYVENIA.Meteo.Service;

namespace CYVENIA.Meteo.D6272
{
    /// <summary>
    /// Диалог управления облакомером: периодический режим, разовое измерение, режим ожидания.
    /// </summary>
    public partial class D6272ControlDialog : Form
    {
        private ILink link;
        private SD01 instrument;

        public D6272ControlDialog(ILink link, SD01 instrument)
        {
            InitializeComponent();

            this.link = link;
            this.instrument = instrument;
            // Creates the window handle right away, before the dialog is shown.
            CreateHandle();
        }

        /// <summary>
        /// Takes a delegate so that building the packet also runs inside the try. A failure while
        /// building or writing shows up in messageLabel instead of propagating.
        /// </summary>
        private void Send(Func<byte[]> packet)
        {
            try
            {
                link.Write(packet());
                messageLabel.Text = "Команда отправлена";
            }
            catch (Exception ex)
            {
                messageLabel.Text = ex.Message;
            }
        }

        private void periodicalButton_Click(object sender, EventArgs e)
        {
            // The up-down bounds the value to 15–3600; the decimal is cast to int, so 45 is passed
            // as 45.
            Send(() => instrument.GetPeriodicalModePacket((int)intervalUpDown.Value));
        }

        private void singleButton_Click(object sender, EventArgs e)
        {
            // The method group converts to Func<byte[]>, so the packet is built only when Send
            // invokes it.
            Send(instrument.GetSingleMeasuringPacket);
        }

        private void waitingButton_Click(object sender, EventArgs e)
        {
            Send(instrument.GetWaitingModePacket);
        }
    }
}
