/*
 * Keeps a static list of atlases; Init prepares each one and must run before GetAtlas, which
 * returns the first atlas with a matching ID or null if none has it.
 */
using UnityEngine;

namespace UI
{
    public class UIAtlasManager
    {
        private static UIAtlas[] atlases;

        public UIAtlasManager() {}
        internal static void Init(UIAtlas[] atlases)
        {
            UIAtlasManager.atlases = atlases;
            int numAtlases = atlases.Length;
            UIAtlas atlas;
            for (int i = 0; i < numAtlases; i++)
            {
                atlas = atlases[i];
                atlas.Init();
            }
        }

        internal static void Destroy()
        {
            // After this, GetAtlas needs another Init before it can search.
            atlases = null;
        }

        public static UIAtlas GetAtlas(int atlasID)
        {
            int numAtlases = atlases.Length;
            UIAtlas atlas;
            for (int i = 0; i < numAtlases; i++)
            {
                atlas = atlases[i];
                if (atlas.atlasID == atlasID) return atlas;
            }
            return null;
        }
    }
}
