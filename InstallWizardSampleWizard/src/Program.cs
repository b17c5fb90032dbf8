using System;
using System.Linq;
using System.Windows.Forms;
using Alnotor.Infrastructure;
using Alnotor.Warehouse;

namespace PrinterSetup.InstallWizard
{
    public static class Program
    {
        /// <summary>
        /// The id of the database given on the command line, in lower case; null when none.
        /// </summary>
        public static string ArgumentsAppInstanceId { get; set; }

        /// <summary>
        /// The registered database with that id, or the first registered one when no id is given.
        /// </summary>
        public static AppInstance Instance
        {
            get
            {
                if (string.IsNullOrEmpty(ArgumentsAppInstanceId))
                    return AppInstance.GetInstances().FirstOrDefault();
                return AppInstance.Find(ArgumentsAppInstanceId);
            }
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Log.Initialize("PrinterSetup");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new global::InstallWizard.SampleWizard.SampleWizard(args));
        }
    }

    public enum pages
    {
        Welcome,
        SelectPrinter,
        SelectPrinterModel,
        MobilePrinterConnecting
    }

    public static class GlobalParameters
    {
        public static readonly string MAIN_WINDOW_TITLE = MultiLang.TR.Translate("PrinterSetupTitle", "Printer setup");
        public static readonly string MAIN_WINDOW_WELCOME_TITLE = MultiLang.TR.Translate("PrinterTypeTitle", "Choose the printer type");
        public static readonly string MAIN_WINDOW_WELCOME_DESCR = MultiLang.TR.Translate("PrinterTypeDescription", "Choose the kind of printer to connect. The next steps depend on it.");
    }

    /// <summary>
    /// What the printer settings editor of the finish page works with.
    /// </summary>
    public static class Helper
    {
        public static System.Collections.Generic.List<string> Models { get; set; }
        public static Printer Printer { get; set; }
        public static Form Form { get; set; }
    }

    public class MyGrid : PropertyGrid
    {
    }
}
