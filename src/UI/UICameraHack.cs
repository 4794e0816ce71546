/*
 * After its camera renders, advances all tweens first, then draws, so each frame shows updated
 * values.
 */
using UnityEngine;

namespace UI
{
    public class UICameraHack : MonoBehaviour
    {
        internal UIMain main;

        void OnPostRender()
        {
            main.UpdateTweens();
            main.DrawHack();
        }
    }
}
