/*
 * Starts the application: turns on visual styles and the newer text rendering default, then runs a
 * Container form until it closes.
 */
using System;
using System.Windows.Forms;

namespace CYVENIA.Meteo.Container
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Container());
        }
    }
}
