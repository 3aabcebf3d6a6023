/*
 * Constant identifiers for the app bundle and its store listing.
 */
namespace TELVOVIO.Engine
{
    public static class RalverexConst
    {
        public const string bundleID = "com.ralverex.djinnhouse";
        public const string itunesStoreID = "YOUR_ITUNES_STORE_ID";
    }
}
