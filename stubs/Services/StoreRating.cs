// Stands in for the app store's rating page: records that it was opened (and for which app), opens nothing.
using System.Collections.Generic;

namespace Services
{
    public static class StoreRating
    {
        public static readonly List<string> Opened = new List<string>();

        public static void Open(string appId)
        {
            Opened.Add(appId);
        }

        public static void Reset()
        {
            Opened.Clear();
        }
    }
}
