// Stand-in for the AppC item store (billing SDK not available here): nothing is bought unless a test says so.
using System.Collections.Generic;
using UnityEngine;

namespace AppC
{
    public static class ItemStore
    {
        static readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        public static int GetItemCount(string id)
        {
            int count;
            return counts.TryGetValue(id, out count) ? count : 0;
        }

        // For tests' own calls only: the game never sets counts.
        public static void SetItemCount(string id, int count)
        {
            counts[id] = count;
        }

        public static void OpenItemStoreView()
        {
            Debug.Log("AppC item store: no store is reachable here");
        }
    }
}
