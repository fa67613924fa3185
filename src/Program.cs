using System;
using System.Windows.Forms;

namespace GalneTor {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The command-line arguments are handed unchanged to the main window.
            Application.Run(new Main(args));
        }
    }
}
