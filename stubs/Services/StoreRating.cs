// Stands in for the app store's rating page: opens nothing.
namespace Services
{
    public static class StoreRating
    {
        public static void Open(string appId)
        {
        }

        public static void Reset()
        {
        }
    }
}
