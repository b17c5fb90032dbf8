using System.Diagnostics;

namespace Alnotor
{
    /// <summary>
    /// Localized resources. No resource tables ship with the program, so a text stands for
    /// itself.
    /// </summary>
    public static class LR
    {
        public static string Get(string text)
        {
            return text;
        }
    }

    public static class RunProcess
    {
        /// <summary>
        /// Opens the page in the default browser.
        /// </summary>
        public static void OpenPage(string url, string args)
        {
            Process.Start(string.IsNullOrEmpty(args) ? url : url + args);
        }
    }
}
