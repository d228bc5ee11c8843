using System.Collections.Generic;

namespace valnoVex
{
    /// <summary>
    /// An item that can be drawn by weight: one with twice the Weight of another is twice as likely
    /// to be drawn. A Weight of 0 or less is never drawn.
    /// </summary>
    public class RandomObject
    {
        public int Weight { get; set; }
    }

    public static class RandomObjectExtension
    {
        /// <summary>
        /// Draws up to count distinct items, each draw weighted by Weight among the items not yet
        /// drawn, with UnityEngine.Random. The list itself is left as it is. The result is shorter
        /// than count when the list runs out of items with a weight above 0.
        /// </summary>
        public static List<T> GetRandomList<T>(this List<T> list, int count) where T : RandomObject
        {
            List<T> left = new List<T>(list);
            List<T> result = new List<T>();
            while (result.Count < count)
            {
                int total = 0;
                foreach (T item in left)
                {
                    if (item.Weight > 0) total += item.Weight;
                }
                if (total <= 0) break;

                int pick = UnityEngine.Random.Range(0, total);
                for (int i = 0; i < left.Count; i++)
                {
                    if (left[i].Weight <= 0) continue;
                    pick -= left[i].Weight;
                    if (pick < 0)
                    {
                        result.Add(left[i]);
                        left.RemoveAt(i);
                        break;
                    }
                }
            }
            return result;
        }
    }
}
