using System;
using System.Windows.Forms;
using Alnotor.Infrastructure;

namespace Alnotor.PocketSetup
{
    public enum Mode
    {
        Normal
    }

    public enum TSD_Type
    {
        None,
        Win,
        Android
    }

    static class Program
    {
        /// <summary>
        /// The first argument is the folder of the database to select.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Log.Initialize("PocketSetup");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainFormAdb(args.Length > 0 ? args[0] : "", Mode.Normal));
        }
    }
}
