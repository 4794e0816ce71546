/*
 * Serializable kerning entry: the spacing amount between two glyph codes.
 */
using System;

namespace UI
{
	[Serializable]
	public class UIKerningPair
	{
		public int firstID;
		public int secondID;
		public int amount;
		
		public UIKerningPair () { }
	}
}
