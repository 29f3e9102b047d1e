using System;
using System.Linq;
using System.Windows.Forms;

namespace CYVENIA.Chart
{
    static class Program
    {
        /// <summary>
        /// Запуск: CYVENIA.Chart.exe "папка данных прибора" ключ1 [ключ2 ключ3 ключ4].
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The data folder and at least one key are required, because ChartForm reads keys[0]
            // unchecked.
            if (args.Length < 2)
            {
                MessageBox.Show("Запуск: CYVENIA.Chart.exe \"папка данных прибора\" ключ1 [ключ2 ключ3 ключ4]", "График");
                return;
            }
            // Every argument after the folder becomes a key and gets its own series.
            Application.Run(new ChartForm(args[0], args.Skip(1).ToArray()));
        }
    }
}
