/*
 * Unity component that carries an atlas's serialized image frames and font data.
 */
using UnityEngine;

namespace UI
{
	public class UIAtlasData : MonoBehaviour
	{
		public UIAtlasFrame[] frames;
		
		public UIFontData[] fonts;
	}
}
