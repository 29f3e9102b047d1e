using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace CYVENIA.Chart
{
    /// <summary>
    /// График записанных значений прибора по ключам за выбранные дни.
    /// </summary>
    public partial class ChartForm : Form
    {
        private YmlParser parser;

        public ChartForm(string dataPath, string[] keys)
        {
            InitializeComponent();

            // TrimEnd drops trailing separators so a folder path ending in a slash still gives the
            // folder's name as the title.
            Text = "График: " + Path.GetFileName(dataPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            chart.ChartAreas.Add(new ChartArea("Main"));
            chart.Legends.Add(new Legend());
            foreach (string key in keys)
                chart.Series.Add(new Series(key) { ChartType = SeriesChartType.Line });

            try
            {
                // Без четырех ключей YmlParser ничего не собирает: недостающие повторяют первый.
                parser = new YmlParser(dataPath, keys[0], Key(keys, 1), Key(keys, 2), Key(keys, 3));
            }
            catch (ArgumentException ex)
            {
                messageLabel.Text = ex.Message;
                // If the constructor throws, parser stays null, and the disabled button keeps
                // showButton_Click from using it.
                showButton.Enabled = false;
            }
        }

        /// <summary>
        /// keys must hold at least one element. Program ensures this by requiring two arguments.
        /// </summary>
        private static string Key(string[] keys, int index)
        {
            return index < keys.Length ? keys[index] : keys[0];
        }

        private void showButton_Click(object sender, EventArgs e)
        {
            DateTime[] time;
            List<double[]> measurings;
            parser.ReadData(fromDatePicker.Value, toDatePicker.Value, out time, out measurings);

            // With no data, the chart is cleared so an earlier plot is not mistaken for the chosen
            // days.
            if (time.Length == 0)
            {
                chart.Reset();
                messageLabel.Text = "Нет данных за выбранные дни";
                return;
            }
            chart.SetData(time, measurings);
            messageLabel.Text = "";
        }
    }
}
