/*
 * Edits day and night storm thresholds. The constructor fills four text boxes from the given
 * criteria. OK builds a new H24StormsCriteria from the boxes, which Criteria then returns.
 */
using System;
using System.Windows.Forms;

namespace CYVENIA.Meteo.Service
{
    /// <summary>
    /// Диалог правки дневных и ночных штормовых порогов.
    /// </summary>
    public partial class StormsCriteriaDialog : Form
    {
        /// <summary>
        /// Holds the passed-in object until OK succeeds, so after Cancel Criteria returns the
        /// original.
        /// </summary>
        private H24StormsCriteria criteria;

        public StormsCriteriaDialog(H24StormsCriteria criteria)
        {
            InitializeComponent();

            this.criteria = criteria;
            dayTimeTextBox.Text = criteria.Day.Start.ToString();
            dayThresholdsTextBox.Text = criteria.Day.Text;
            nightTimeTextBox.Text = criteria.Night.Start.ToString();
            nightThresholdsTextBox.Text = criteria.Night.Text;
        }

        public H24StormsCriteria Criteria
        {
            get { return criteria; }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                // If any constructor throws ArgumentException, criteria is unchanged, DialogResult
                // is not set, and the dialog stays open showing the message.
                criteria = new H24StormsCriteria(
                    new TimeOfDayCriteria(dayTimeTextBox.Text, dayThresholdsTextBox.Text),
                    new TimeOfDayCriteria(nightTimeTextBox.Text, nightThresholdsTextBox.Text));
                DialogResult = DialogResult.OK;
            }
            catch (ArgumentException)
            {
                messageLabel.Text = "Неверное время или пороги. Пример: 08:00:00 и 500; 1000";
            }
        }
    }
}
