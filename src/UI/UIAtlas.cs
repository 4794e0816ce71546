/*
 * Atlas component that indexes its frames by name after Init, serves frame data and font data, and
 * builds numbered frame sequences for sheet animations.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class UIAtlas : MonoBehaviour
    {
        public Material material;
        public UIAtlasData atlasData;
        public int atlasID;
        private Dictionary<string, UIAtlasFrame> _frames;
        public bool zeroAlignment = true;

        internal void Init()
        {
            int n = atlasData.frames.Length;

            _frames = new Dictionary<string, UIAtlasFrame>(n);
            for (int i = 0; i < n; i++)
            {
                var fr = atlasData.frames[i];
                // Dictionary.Add throws on duplicate frame names.
                _frames.Add(fr.name, fr);
            }
        }

        public UIFontData GetFontData(string fontName, int fontSize)
        {
            var fs = atlasData.fonts;
            var num = fs.Length;
            UIFontData f;
            for (int i = 0; i < num; i++)
            {
                f = fs[i];
                if (f.name == fontName && f.size == fontSize)
                    return f;
            }
            // When nothing matches both name and size, the first font is returned, so the fonts
            // array must not be empty.
            return fs[0];
        }

        public bool HasImage(string name)
        {
            return _frames.ContainsKey(name);
        }

        public UIAtlasFrame GetImageProperties(string name)
        {
            // Throws for an unknown name; HasImage checks first.
            return _frames[name];
        }

        public UIAtlasFrame[] GetSheetImages(string prefix, string postfix, int count)
        {
            var imgs = new UIAtlasFrame[count];
            for (int i = 0; i < count; i++)
            {
                // Numbers start at 0: prefix "run", postfix ".png" and count 3 give run0.png,
                // run1.png and run2.png.
                imgs[i] = GetImageProperties(prefix + i + postfix);
            }
            return imgs;
        }

    }
}
