using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Alnotor.Infrastructure;

namespace Alnotor.PocketSetup
{
    /// <summary>
    /// Finds the newest client package in a Versions.xml index:
    /// &lt;Versions&gt;&lt;Version Variant="…" Number="…" FilePath="…"/&gt;&lt;/Versions&gt;.
    /// </summary>
    public static class CheckUpdate
    {
        public class SoftwareVersionDescription
        {
            public Version Version { get; set; }
            public string Variant { get; set; }
            public string FilePath { get; set; }
        }

        public static SoftwareVersionDescription IsUpdateAvailableFullInfoPath(string url, Version current, string variant, string query, bool silent)
        {
            try
            {
                using (WebClientTimeout client = new WebClientTimeout())
                    return FindNewest(XDocument.Parse(client.DownloadString(url.TrimEnd('/') + "/Versions.xml")), current, variant);
            }
            catch (Exception exc)
            {
                Log.Write("Reading the client versions at " + url, exc);
                return null;
            }
        }

        public static SoftwareVersionDescription IsUpdateAvailableFullInfoPathLocal(string folder, Version current, string variant, string query)
        {
            string index = Path.Combine(folder, "Versions.xml");
            if (!File.Exists(index))
                return null;
            try
            {
                return FindNewest(XDocument.Load(index), current, variant);
            }
            catch (Exception exc)
            {
                Log.Write("Reading the client versions in " + folder, exc);
                return null;
            }
        }

        /// <summary>
        /// The highest version above current of the variant; any variant when it is empty.
        /// </summary>
        public static SoftwareVersionDescription FindNewest(XDocument index, Version current, string variant)
        {
            return index.Root.Elements("Version")
                .Select(e => new SoftwareVersionDescription { Version = new Version((string)e.Attribute("Number")), Variant = (string)e.Attribute("Variant") ?? "", FilePath = (string)e.Attribute("FilePath") })
                .Where(v => v.Version > current && (string.IsNullOrEmpty(variant) || string.Equals(v.Variant, variant, StringComparison.OrdinalIgnoreCase)))
                .OrderByDescending(v => v.Version)
                .FirstOrDefault();
        }
    }
}
