/*
 * Once its camera finishes rendering each frame, draws the interface through the assigned UIMain.
 */
using UnityEngine;

namespace UI
{
    public class UICamera : MonoBehaviour
    {
        internal UIMain main;
        void OnPostRender()
        {
            main.Draw();
        }
    }
}
