using System;
using System.Windows.Forms;

namespace AdvancedUpdate
{
    static class Program
    {
        /// <summary>
        /// The main entry point of the update tool.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new AdvancedUpdateFrm());
        }
    }
}
