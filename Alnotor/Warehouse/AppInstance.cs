using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Alnotor.Infrastructure;

namespace Alnotor.Warehouse
{
    public enum AppInstanceMode
    {
        Local,
        Server
    }

    /// <summary>
    /// A database registered in AppInstances.xml of the platform data folder.
    /// </summary>
    public class AppInstance
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Folder { get; set; }
        public AppInstanceMode Mode { get; set; }
        public string ConnectionString { get; set; }
        public string AppId { get; set; }

        public AppFolders Folders
        {
            get { return new AppFolders(Folder); }
        }

        public static string RegistryFile
        {
            get { return Path.Combine(FolderInfo.GetPlatformDataDir(), "AppInstances.xml"); }
        }

        /// <summary>
        /// The registered databases in file order; none when the registry file is missing.
        /// </summary>
        public static List<AppInstance> GetInstances()
        {
            if (!File.Exists(RegistryFile))
                return new List<AppInstance>();
            return XDocument.Load(RegistryFile).Root.Elements("AppInstance").Select(e => new AppInstance
            {
                Id = (string)e.Attribute("Id"),
                Name = (string)e.Attribute("Name"),
                Folder = (string)e.Attribute("Folder"),
                Mode = (string)e.Attribute("Mode") == "Server" ? AppInstanceMode.Server : AppInstanceMode.Local,
                ConnectionString = (string)e.Attribute("ConnectionString"),
                AppId = (string)e.Attribute("AppId")
            }).ToList();
        }

        public static AppInstance Find(string id)
        {
            return GetInstances().FirstOrDefault(i => string.Equals(i.Id, id, System.StringComparison.OrdinalIgnoreCase));
        }

        public AppDescription GetAppDescription()
        {
            return string.IsNullOrEmpty(AppId) ? null : new AppDescription(AppId);
        }

        public AppInstanceInfo CreateAppInstanceInfo(bool resolveUrls, bool reload)
        {
            return new AppInstanceInfo(this);
        }
    }

    public class AppInstanceInfo
    {
        public AppInstanceInfo(AppInstance instance)
        {
            AppInstance = instance;
        }

        public AppInstance AppInstance { get; private set; }

        public AppInstanceMode AppMode
        {
            get { return AppInstance.Mode; }
        }

        /// <summary>
        /// The web service URL of a server database; empty for a local one.
        /// </summary>
        public string DataServerUrl
        {
            get { return AppMode == AppInstanceMode.Server ? AppInstance.ConnectionString : string.Empty; }
        }
    }

    public class AppFolders
    {
        private readonly string root;

        public AppFolders(string root)
        {
            this.root = root;
        }

        public string LabelTemplatesFolder
        {
            get { return Path.Combine(root, "LabelTemplates"); }
        }
    }

    public class AppDescription
    {
        public AppDescription(string appId)
        {
            AppId = appId;
        }

        public string AppId { get; private set; }

        public string Id
        {
            get { return AppId; }
        }
    }

    /// <summary>
    /// The applications that a database can be made for, each with its id.
    /// </summary>
    public static class Apps
    {
        public static readonly AppDescription ExpressMini = new AppDescription("ExpressMini");
        public static readonly AppDescription ExpressBase = new AppDescription("ExpressBase");
        public static readonly AppDescription ExpressAdv = new AppDescription("ExpressAdv");
        public static readonly AppDescription Express = new AppDescription("Express");
        public static readonly AppDescription RetailMini = new AppDescription("RetailMini");
        public static readonly AppDescription RetailBase = new AppDescription("RetailBase");
        public static readonly AppDescription RetailAdv = new AppDescription("RetailAdv");
        public static readonly AppDescription Retail = new AppDescription("Retail");
        public static readonly AppDescription PriceCheckerMini = new AppDescription("PriceCheckerMini");
        public static readonly AppDescription PriceCheckerBase = new AppDescription("PriceCheckerBase");
        public static readonly AppDescription PriceCheckerAdv = new AppDescription("PriceCheckerAdv");
        public static readonly AppDescription PriceCheckerFull = new AppDescription("PriceCheckerFull");
        public static readonly AppDescription WarehouseMini = new AppDescription("WarehouseMini");
        public static readonly AppDescription WarehouseBase = new AppDescription("WarehouseBase");
        public static readonly AppDescription WarehouseAdv = new AppDescription("WarehouseAdv");
        public static readonly AppDescription WarehouseFull = new AppDescription("WarehouseFull");
        public static readonly AppDescription EGAIS3Mini = new AppDescription("EGAIS3Mini");
        public static readonly AppDescription EGAIS3Base = new AppDescription("EGAIS3Base");
        public static readonly AppDescription EGAIS3Adv = new AppDescription("EGAIS3Adv");
        public static readonly AppDescription EGAIS3Full = new AppDescription("EGAIS3Full");
        public static readonly AppDescription ShoesMarkForeignWH = new AppDescription("ShoesMarkForeignWH");
        public static readonly AppDescription ShoesMarkFromScratch = new AppDescription("ShoesMarkFromScratch");
        public static readonly AppDescription ShoesMarkFullCycle = new AppDescription("ShoesMarkFullCycle");
        public static readonly AppDescription ShoesMarkStickCodes = new AppDescription("ShoesMarkStickCodes");
        public static readonly AppDescription ShoesMarkStickCodesOnRemains = new AppDescription("ShoesMarkStickCodesOnRemains");
        public static readonly AppDescription MdlpCloud = new AppDescription("MdlpCloud");
        public static readonly AppDescription MdlpLocal = new AppDescription("MdlpLocal");
        public static readonly AppDescription MdlpReverceAccept = new AppDescription("MdlpReverceAccept");
    }
}
