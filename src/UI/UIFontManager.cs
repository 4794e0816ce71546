/*
 * Holds no state and does nothing beyond a public parameterless constructor.
 */
using UnityEngine;

namespace UI
{
    public class UIFontManager
    {
        public UIFontManager() {}
    }
}
