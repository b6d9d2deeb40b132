using System;
using System.Windows.Forms;

namespace parsemania {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            // Visual styles must be enabled before the first form is created, or its controls
            // won't use them.
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
