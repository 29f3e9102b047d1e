/*
 * Shows a device's recorded values in a read-only grid. YmlReader opens the folder given to the
 * constructor and supplies the column names and the rows for the chosen day range. If the reader
 * cannot be created, its error message stays on the form and the Show button is disabled. That
 * keeps the click handler, the only user of reader, from running while reader is null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CYVENIA.Report
{
    /// <summary>
    /// Таблица записанных значений прибора за выбранные дни.
    /// </summary>
    public partial class ReportForm : Form
    {
        private YmlReader reader;

        public ReportForm(string dataPath)
        {
            InitializeComponent();

            try
            {
                reader = new YmlReader(dataPath);
                Text = "Отчет: " + reader.DeviceName;
            }
            catch (Exception ex)
            {
                messageLabel.Text = ex.Message;
                showButton.Enabled = false;
            }
        }

        /// <summary>
        /// A null name skips both the column and its getter, so the getters stay in step with the
        /// columns for building each row.
        /// </summary>
        private void AddColumn(string name, Func<DataItem, object> value, List<Func<DataItem, object>> values)
        {
            if (name == null)
                return;

            dataGridView.Columns.Add(name, name);
            values.Add(value);
        }

        private void showButton_Click(object sender, EventArgs e)
        {
            List<Func<DataItem, object>> values = new List<Func<DataItem, object>>();
            dataGridView.Rows.Clear();
            dataGridView.Columns.Clear();
            AddColumn("Время", item => item.Time, values);
            AddColumn(reader.MajorValueName, item => item.Major, values);
            AddColumn(reader.Minor1ValueName, item => item.Minor1, values);
            AddColumn(reader.Minor2ValueName, item => item.Minor2, values);
            AddColumn(reader.VerticalValueName, item => item.Status, values);
            AddColumn(reader.FlagsValueName, item => item.Flags, values);

            // Each row is built by calling the kept getters in column order on one item.
            List<DataItem> items = reader.ReadData(fromDatePicker.Value, toDatePicker.Value);
            foreach (DataItem item in items)
                dataGridView.Rows.Add(values.ConvertAll(value => value(item)).ToArray());
            messageLabel.Text = items.Count > 0 ? "" : "Нет данных за выбранные дни";
        }
    }
}
