namespace Alnotor.Warehouse
{
    public enum DynamicLink
    {
        APK,
        Market
    }

    /// <summary>
    /// The pages where the client for a database's application can be had.
    /// </summary>
    public class DynamicLinksProvider
    {
        public const string UpdateSite = "https://alnotor.ru/updates/Android/";
        public const string MarketPage = "https://play.google.com/store/apps/details?id=com.alnotor.android.MobileSMARTS.v3";

        public DynamicLinksProvider(AppDescription description)
        {
        }

        public string this[DynamicLink link]
        {
            get { return link == DynamicLink.APK ? UpdateSite : MarketPage; }
        }
    }
}
