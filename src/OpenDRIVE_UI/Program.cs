/*
 * Application entry point that starts the message loop on an STA thread with Form1 as the main
 * window.
 */
using System;
using System.Windows.Forms;
using NLog;

namespace OpenDRIVE_UI
{
    static class Program
    {
        static Feature.Class1 feature = new Feature.Class1();
        static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {

            // Both of these calls have to come before any window is created, which is why they run
            // before Form1 is constructed.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
