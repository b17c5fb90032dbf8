using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Special.Configuration
{
    /// <summary>
    /// A settings file: &lt;configuration&gt; with sections of &lt;add key="…" value="…"/&gt;
    /// entries, appSettings among them.
    /// </summary>
    public class ConfigurationFile
    {
        public const string AppSettingsName = "appSettings";

        public class ConfigurationSettingsSection
        {
            public ConfigurationSettingsSection(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
            public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();
        }

        public List<ConfigurationSettingsSection> Sections { get; } = new List<ConfigurationSettingsSection>();

        public ConfigurationFile()
        {
        }

        public ConfigurationFile(string fileName)
        {
            foreach (XElement element in XDocument.Load(fileName).Root.Elements())
            {
                ConfigurationSettingsSection section = new ConfigurationSettingsSection(element.Name.LocalName);
                foreach (XElement add in element.Elements("add"))
                    section.Settings[(string)add.Attribute("key")] = (string)add.Attribute("value") ?? "";
                Sections.Add(section);
            }
        }

        public ConfigurationSettingsSection AppSettings
        {
            get
            {
                ConfigurationSettingsSection section = Sections.FirstOrDefault(s => s.Name == AppSettingsName);
                if (section == null)
                {
                    section = new ConfigurationSettingsSection(AppSettingsName);
                    Sections.Insert(0, section);
                }
                return section;
            }
        }

        public void Save(string fileName)
        {
            new XDocument(new XElement("configuration", Sections.Select(s => new XElement(s.Name,
                s.Settings.Select(p => new XElement("add", new XAttribute("key", p.Key), new XAttribute("value", p.Value)))))))
                .Save(fileName);
        }
    }
}
