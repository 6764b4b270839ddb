// Stands in for the app store's rating page: prints the app whose page it would open.
namespace Services
{
    public static class StoreRating
    {
        public static void Open(string appId)
        {
            UnityEngine.Debug.Log("Store: rating page of " + appId);
        }

        public static void Reset()
        {
        }
    }
}
