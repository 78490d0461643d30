/*
 * Keeps one program-wide dictionary of spawn pools, which other code looks up by name, and wraps
 * GameObject activation calls in small helper methods.
 */
using UnityEngine;

namespace PathologicalGames
{	
    /// <summary>
    /// A container of SpawnPools
    /// </summary>
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

    /// <summary>
    /// 一些公共函数
    /// </summary>
    public static class PoolManagerUtils
    {
        /// <summary>
        /// Passes the state straight through to GameObject.SetActive.
        /// </summary>
        internal static void SetActive(GameObject obj, bool state)
        {
            obj.SetActive(state);
        }

        internal static bool activeInHierarchy(GameObject obj)
        {
            return obj.activeInHierarchy;
        }
    }
}
