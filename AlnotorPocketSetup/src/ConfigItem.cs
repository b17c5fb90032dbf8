using Alnotor.Warehouse;

namespace Alnotor.PocketSetup
{
    /// <summary>
    /// An entry of the database list: a registered database, or none.
    /// </summary>
    public class ConfigItem
    {
        public ConfigItem(string text, AppInstance instance)
        {
            Text = text;
            Instance = instance;
        }

        public string Text { get; private set; }
        public AppInstance Instance { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
