/*
 * Starts the report window for the data folder given as the first argument. Without that argument
 * it shows the usage text and exits; any further arguments are ignored.
 */
using System;
using System.Windows.Forms;

namespace CYVENIA.Report
{
    static class Program
    {
        /// <summary>
        /// Запуск: CYVENIA.Report.exe "папка данных прибора".
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length < 1)
            {
                MessageBox.Show("Запуск: CYVENIA.Report.exe \"папка данных прибора\"", "Отчет");
                return;
            }
            Application.Run(new ReportForm(args[0]));
        }
    }
}
