using System.Collections.Generic;
using UnityEngine.Events;

namespace UiEffect
{
    /// <summary>プール化・再利用したい List / Lists pooled for reuse.</summary>
    public static class UiEffectListPool<T>
    {
        // Object pool to avoid allocations.
        private static readonly UiEffectObjectPool<List<T>> s_ListPool = new UiEffectObjectPool<List<T>>(null, l => l.Clear());

        /// <summary>リスト取得 / </summary>
        public static List<T> Get() 
        { 
            return s_ListPool.Get(); 
        }

        /// <summary>
        /// リスト解放 / </summary>
        public static void Release(List<T> toRelease) 
        { 
            // A released list can be handed out again by a later Get, so callers must not keep
            // using it after release.
            s_ListPool.Release(toRelease); 
        }
    }
}
