/*
 * Serializable bitmap font data: glyphs with a frame, an advance and a code, plus kerning pairs,
 * with linear lookups for a glyph and for a pair's kerning amount.
 */
using System;

namespace UI
{
	[Serializable]
	public class UIFontChar
	{
		public UIFrame frame;
		public int advance;
		public int id;//unicode
	}
	
	[Serializable]
	public class UIFontData
	{
		public string name;
		public int size;
		public UIFontChar[] chars;
		public UIKerningPair[] kernings;
		
		
		public UIFontChar GetChar(int unicode)
		{
			int length = chars.Length;
			for (int i = 0; i < length; i++)
			{ if (chars[i].id == unicode) { return chars[i]; } }
			
			return chars[0];//first char should be the default char
		}
		
		/// <summary>
		/// Relies on kernings sorted by firstID and then by secondID; the scan stops at the first
		/// larger key and returns 0 for a pair that is missing.
		/// </summary>
		public int GetKerningPair(int firstID, int secondID)
		{
			int length = kernings.Length;
			UIKerningPair kerning;
			for (int i = 0; i < length; i++)
			{
				kerning = kernings[i];
				if (kerning.firstID < firstID) { continue; }//continue searching
				if (kerning.firstID > firstID) { return 0; }//id is not present
				
				if (kerning.secondID < secondID) { continue; }
				if (kerning.secondID > secondID) { return 0; }
				
				return kerning.amount;
			}
			
			return 0;
		}
	}
}
