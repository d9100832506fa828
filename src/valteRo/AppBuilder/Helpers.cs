using UnityEngine;

namespace valteRo.AppBuilder {
    public static class Helpers
    {
        /// <summary>
        /// Destroys every child at once, so a rebuild right after starts from none; DestroyImmediate
        /// also works outside play mode.
        /// </summary>
        public static void DeleteChildren(Transform parent)
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Object.DestroyImmediate(parent.GetChild(i).gameObject);
            }
        }
    }
}
