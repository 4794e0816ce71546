/*
 * Unity component that exposes one serialized font data record.
 */
using UnityEngine;

namespace UI
{
	public class UIFontDataBehaviour : MonoBehaviour
	{
		public UIFontData data;
	}
}
