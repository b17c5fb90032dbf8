using System;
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
        /// Opens the page in the default browser: through the shell on Windows, through
        /// xdg-open elsewhere.
        /// </summary>
        public static void OpenPage(string url, string args)
        {
            string page = url + args;
            if (System.Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", "\"" + page + "\"");
            else
                Process.Start(page);
        }
    }
}
