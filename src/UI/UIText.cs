/*
 * Lays out a string as one textured quad per glyph. ReadText breaks the text into source lines,
 * and each line into words and null markers for single spaces. SplitLines packs those into
 * LineInfo rows, measuring advances and kerning and wrapping at the box width.
 * UpdateVisualTransform places each row by the alignment and fills four UVs and four vertices per
 * glyph. Setters that can change layout only set _textChanged and _visualTransformChanged, and
 * linesCount, textWidth, textHeight and drawing split the lines again on demand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityTimer;

namespace UI
{
	public class UIText : UIDrawAbleObject
	{
		public static int defaultFontSize = 16;
		public static string defaultFontName = "Times New Roman";

		public static TextAnchor defaultAlignment;
		public static bool defaultMultiLine = true;
		public static bool defaultWordWrap = true;

		bool _wordWrap;
		bool _multiLine;
		TextAnchor _alignment;
		UIFontData _fontData;
		int _readingPos;
		/// <summary>
		/// True while _lines is out of date; it starts true, so the first measurement or draw
		/// splits the text.
		/// </summary>
		bool _textChanged = true;

		/// <summary>
		/// Layout box: _width is the wrap limit and the span for horizontal alignment, and _height
		/// is the span for vertical alignment.
		/// </summary>
		float _width = 200;
		float _height = 100;
		string _text = string.Empty;
		public UIText (UIAtlas atlas) : base(atlas)
		{
			_fontData = atlas.GetFontData (defaultFontName, defaultFontSize);
			_alignment = defaultAlignment;
			_multiLine = defaultMultiLine;
			_wordWrap = defaultWordWrap;
		}

		public event Action<string> OnTextChanged;
		/// <summary>
		/// Rebuilds _lines from ReadText's output. spacesCount collects the space markers seen
		/// since the last word, and width is the running pixel width, which adds each glyph's
		/// advance and its kerning against the glyph before it. A run of n spaces costs
		/// n*advance+(n-1)*space-to-space kerning. Spaces still pending when a source line ends are
		/// never added, so trailing spaces take no width.
		/// </summary>
		private void SplitLines()
		{
			_lines.Clear ();
			
			UIFontChar space = _fontData.GetChar (' ');
			int spaceKerning = _fontData.GetKerningPair (' ', ' ');
			List<List<List<UIFontChar>>> chars = ReadText ();
			for(int i = 0; i < chars.Count; i++)
			{
				List<List<UIFontChar>> words = chars[i];
				LineInfo line = new LineInfo ();
				int spacesCount = 0;
				int width = 0;
				
				for(int j = 0; j < words.Count; j++)
				{
					List<UIFontChar> word = words[j];
					if(word == null)
					{
						spacesCount++;
						continue;
					}
					else if(!_multiLine)
					{
						// In single-line mode nothing wraps: spaces and words are appended as they
						// come, and width simply grows past _width.
						if(spacesCount > 0)
						{
							width += space.advance*spacesCount+(spacesCount-1)*spaceKerning;
							if(line.images.Count > 0) width += _fontData.GetKerningPair(line.images[line.images.Count-1].id, space.id);
							while(spacesCount>0)
							{
								line.images.Add(space);
								spacesCount--;
							}
						}
						for (int o = 0; o < word.Count; o++)
						{
							UIFontChar fcImg = word[o];
							line.images.Add(fcImg);
							width += fcImg.advance;
							if(line.images.Count > 1)
							{
								width += _fontData.GetKerningPair(line.images[line.images.Count-2].id,fcImg.id);
							}
						}
						continue;
					}
					if(spacesCount>0)
					{
						// Spaces that alone would reach _width end the current row and are
						// dropped, and with word wrap the word starts the next row; at width 95,
						// two 5-pixel spaces in a 100 box give 105, so the row closes at 95. Leading
						// spaces of a source line have no row to end, so none is added.
						if(width+space.advance*spacesCount+(spacesCount-1)*spaceKerning >= _width)
						{
							line.lineWidth = width;
							if(line.images.Count > 0) _lines.Add (line);
							line = new LineInfo ();
							width = 0;
							spacesCount = 0;
							if(_wordWrap)
							{
								for (int o = 0; o < word.Count; o++)
								{
									UIFontChar fcImg = word[o];
									line.images.Add(fcImg);
									width += fcImg.advance;
									if(line.images.Count > 1)
									{
										width += _fontData.GetKerningPair(line.images[line.images.Count-2].id,fcImg.id);
									}
								}
								continue;
							}
						}
					}
					else
					{
						// A word at the start of a row is placed whatever its width, because words
						// are never split; a 150-pixel word in a 100-pixel box makes a row 150
						// wide. A word that directly follows a hyphenated part, with no spaces
						// between, skips this and goes through the wrap test below.
						if(_wordWrap && line.images.Count == 0)
						{
							for (int o = 0; o < word.Count; o++)
							{
								UIFontChar fcImg = word[o];
								line.images.Add(fcImg);
								width += fcImg.advance;
								if(line.images.Count > 1)
								{
									width += _fontData.GetKerningPair(line.images[line.images.Count-2].id,fcImg.id);
								}
							}
							continue;
						}
					}
					if(_wordWrap)
					{
						// The width before this word is saved as the row width, so a row that
						// wraps here does not count the spaces or the word that move on.
						line.lineWidth = width;
						// Pending spaces are kerned against the glyph before them and the word
						// against the last space, as the row is drawn.
						if( spacesCount > 0 )
						{
							width += spacesCount*space.advance+(spacesCount-1)*spaceKerning;
							if(line.images.Count > 0) width += _fontData.GetKerningPair(line.images[line.images.Count-1].id, space.id);
						}
						UIFontChar last;
						if(spacesCount > 0)
							last = space;
						else if(line.images.Count == 0)
							last = null;
						else
							last = line.images[line.images.Count - 1];
						int t = word.Count;
						for (int o = 0; o < t; o++)
						{
							UIFontChar fcImg = word[o];
							width += fcImg.advance;
							if(last != null)
							{
								width += _fontData.GetKerningPair(last.id, fcImg.id);
							}
							last = fcImg;
						}
						// A row that reaches exactly _width also wraps. With a 100 box, 5-pixel
						// spaces, 30-pixel words and no kerning, "aaa aaa aaa" reaches 30, then
						// 65, then 100, so the third word starts a new row and the first row keeps
						// width 65.
						// Leading spaces that do not fit with the word are dropped, and no empty row
						// is left before it.
						if(width >= _width)
						{
							if(line.images.Count > 0) _lines.Add (line);
							line = new LineInfo ();
							width = 0;
							spacesCount = 0;
							for (int o = 0; o < t; o++)
							{
								UIFontChar fcImg = word[o];
								line.images.Add(fcImg);
								width += fcImg.advance;
								if(line.images.Count > 1)
								{
									width += _fontData.GetKerningPair(line.images[line.images.Count-2].id,fcImg.id);
								}
							}
						}
						else
						{
							// The word fits, so the pending spaces go in as space glyphs before
							// it; width already includes both.
							for (int k = 0; k < spacesCount; k++)
							{
								line.images.Add(space);
							}
							spacesCount = 0;
							for (int o = 0; o < word.Count; o++)
							{
								line.images.Add(word[o]);
							}
						}
					}
					else
					{
						Debug.LogError("not implemented");
					}
				}
				// The last row of each source line is closed here, so every source line yields at
				// least one row, an empty one for an empty line.
				line.lineWidth = width;
				_lines.Add (line);
			}
			_textChanged = false;
		}
		/// <summary>
		/// Splits _text into source lines, each a list of words (lists of glyphs) and null entries,
		/// one per space; "ab  c" gives [[a,b], null, null, [c]]. A hyphen closes the word it ends,
		/// so "re-do" gives [[r,e,-], [d,o]] and a row may break after the hyphen. A final line is
		/// always added, so empty text gives one empty line.
		/// </summary>
		private List<List<List<UIFontChar>>> ReadText()
		{
			int pos = 0;
			List<List<List<UIFontChar>>> result = new List<List<List<UIFontChar>>>();
			List<List<UIFontChar>> line = new List<List<UIFontChar>>();
			List<UIFontChar> word  = null;
			while(pos<_text.Length)
			{
				switch(_text[pos])
				{
				case ' ':
					if(word != null)
					{
						line.Add (word);
					}
					line.Add (null);
					word = null;
					break;
				case '-':
					if(word==null)
					{
						word = new List<UIFontChar>();
					}
					word.Add (_fontData.GetChar('-'));
					line.Add (word);
					word = null;
					break;
				case '\n':
					// In single-line mode a newline is skipped without ending the word, so a
					// newline between ab and cd leaves the single word abcd.
					if(!_multiLine) break;
					if(word != null)
					{
						line.Add (word);
						word = null;
					}
					result.Add (line);
					line = new List<List<UIFontChar>>();
					break;
				default:
					if(word==null)
					{
						word = new List<UIFontChar>();
					}
					word.Add (_fontData.GetChar(_text[pos]));
					break;
				}
				pos++;
			}
			if(word != null)
			{
				line.Add(word);
			}
			result.Add (line);
			return result;
		}

		/// <summary>
		/// One laid-out row: its glyphs in order, with spaces as space glyphs, and its pixel width
		/// including kerning.
		/// </summary>
		class LineInfo
		{
			public List<UIFontChar> images = new List<UIFontChar> ();
			public int lineWidth;
		}
		List<LineInfo> _lines = new List<LineInfo> ();
		public int linesCount
		{
			get{
				if(_textChanged) SplitLines ();
				return _lines.Count;
			}
		}
		public virtual bool wordWrap
		{
			get{ return _wordWrap; }
			set{
				if(_wordWrap == value) return;
				_wordWrap = value;
				_visualTransformChanged = true;
				_textChanged = true;
			}
		}
		public virtual bool multiLine
		{
			get{ return _multiLine; }
			set{
				if(_multiLine == value) return;
				_multiLine = value;
				_visualTransformChanged = true;
				_textChanged = true;
			}
		}
		public virtual TextAnchor alignment {
			get {
				return _alignment;
			}
			set{
				if(_alignment == value) return;
				_alignment = value;
				_visualTransformChanged = true;
				_textChanged = true;
			}
		}
		public override float width {
			get {
				return _width;
			}
		}
		/// <summary>
		/// Width is the wrap limit, so changing it splits the text again.
		/// </summary>
		public void SetWidth(float width)
		{
			if(_width == width) return;
			_visualTransformChanged = true;
			_textChanged = true;
			_width = width;
		}
		public override float height {
			get {
				return _height;
			}
		}
		public void SetHeight(float height)
		{
			if(_height == height) return;
			_visualTransformChanged = true;
			_textChanged = true;
			_height = height;
		}
		public string text
		{
			get{ return _text; }
			set{
				// OnTextChanged is raised only for a real change, after the layout is marked
				// dirty.
				if(_text == value) return;
				_text = value;				
				_visualTransformChanged = true;
				_textChanged = true;
				if(OnTextChanged != null) OnTextChanged(_text);
			}
		}
		/// <summary>
		/// Rows times the font size, the same step that UpdateVisualTransform moves down per row;
		/// empty text still counts one row.
		/// </summary>
		public int textHeight
		{
			get{
				if(_textChanged) SplitLines ();
				return _lines.Count*_fontData.size;
			}
		}
		/// <summary>
		/// Width of the widest row.
		/// </summary>
		public int textWidth
		{
			get{
				if(_textChanged) SplitLines();
				int result = 0;
				for(int i = 0, n = _lines.Count; i < n; i++)
				{
					LineInfo line = _lines[i];
					if(line.lineWidth > result)
					{
						result = line.lineWidth;
					}
				}
				return result;
			}
		}
		public virtual int fontSize
		{
			get{ return _fontData.size; }
		}
		public virtual UIFontData font
		{
			get{ return _fontData; }
			set{
				if(_fontData == value) return;
				_fontData = value;
				_visualTransformChanged = true;
				_textChanged = true;
			}
		}
		public virtual void SetFont (string fontName, int fontSize)
		{
			// New font data is looked up only when the name or size differs, and the font setter
			// marks the layout dirty.
			if ((_fontData.size != fontSize) || (_fontData.name != fontName))
				font = atlas.GetFontData (fontName, fontSize);
		}
		public virtual string fontName
		{
			get{ return _fontData.name; }
		}

		public override void UpdateVisualTransform ()
		{
			if(_transformChanged) UpdateTransform();
			if(_textChanged) SplitLines ();
			// Each glyph of each row needs one quad, so the glyph count sets the array sizes.
			_imageCount = 0;
			for(int i = 0, t = _lines.Count; i < t; i++)
			{
				_imageCount += _lines[i].images.Count;
			}
			// The arrays are reallocated only when the glyph count changes, at four entries per
			// glyph; 12 glyphs need 48.
			if(UV == null || UV.Length != _imageCount*4)
			{
				UV = new Vector2[_imageCount*4];
				vertices = new Vector3[_imageCount*4];
			}
			int index = 0;
			float lineX = 0;
			float lineY = 0;

			// Upper anchors leave lineY at 0. Middle centres the rows, so a 40-pixel box with one
			// 16-pixel row starts at 12. Lower puts the last row at the bottom.
			switch(_alignment)
			{
			case TextAnchor.MiddleCenter:
			case TextAnchor.MiddleLeft:
			case TextAnchor.MiddleRight:
				lineY = Mathf.Round((_height - _lines.Count*_fontData.size)/2);
				break;
			case TextAnchor.LowerCenter:
			case TextAnchor.LowerLeft:
			case TextAnchor.LowerRight:
				lineY = Mathf.Round(_height - _lines.Count*_fontData.size);
				break;
			}

			for(int i = 0, t = _lines.Count; i < t; i++)
			{
				// Right and centre alignment use each row's own width, so every row aligns on its
				// own; with _width 100 and a 65-pixel row, right starts at 35 and centre at 18.
				switch(_alignment)
				{
				case TextAnchor.LowerLeft:
				case TextAnchor.MiddleLeft:
				case TextAnchor.UpperLeft:
					lineX = 0;
					break;
				case TextAnchor.LowerRight:
				case TextAnchor.MiddleRight:
				case TextAnchor.UpperRight:
					lineX = Mathf.Round(_width-_lines[i].lineWidth);
					break;
				case TextAnchor.LowerCenter:
				case TextAnchor.MiddleCenter:
				case TextAnchor.UpperCenter:
					lineX = Mathf.Round((_width-_lines[i].lineWidth)/2);
					break;
				}
				for (int j = 0; j < _lines[i].images.Count; j++)
				{
					UIFontChar glyph = _lines[i].images[j];
					UIFrame frame = glyph.frame;
					Vector2[] tempUV = frame.UV;
					// Copies the glyph frame's UVs into this glyph's slot; index moves on by four
					// per glyph.
					for (int k = 0, l = tempUV.Length; k < l; k++)
					{
						UV[k+index] = tempUV[k];
					}
					// Corners are inset by the frame's offsets, as in UISheetAnimation, and y is
					// negated for the vertex array.
					Vector3 v = globalMatrix.MultiplyPoint3x4(new Vector3(lineX+frame.lOffset, lineY+frame.uOffset, 0));
					v.y = -v.y;
					vertices[index] = v;
					v = globalMatrix.MultiplyPoint3x4(new Vector3(lineX+frame.w-frame.rOffset, lineY+frame.uOffset, 0));
					v.y = -v.y;
					vertices[index+1] = v;
					v = globalMatrix.MultiplyPoint3x4(new Vector3(lineX+frame.w-frame.rOffset, lineY+frame.h-frame.dOffset, 0));
					v.y = -v.y;
					vertices[index+2] = v;
					v = globalMatrix.MultiplyPoint3x4(new Vector3(lineX+frame.lOffset, lineY+frame.h-frame.dOffset, 0));
					v.y = -v.y;
					vertices[index+3] = v;
					
					index += 4;
					// The pen moves by the glyph's advance plus the kerning between it and the
					// next glyph in the row; the row's last glyph adds no kerning.
					lineX += glyph.advance;
					if(j+1 < _lines[i].images.Count)
					{
						lineX += _fontData.GetKerningPair(glyph.id, _lines[i].images[j+1].id);
					}
				}
				// Rows are one font size apart.
				lineY += _fontData.size;
			}

			// _p1 to _p4 cover the whole layout box, not just the drawn text.
			_p1 = globalMatrix.MultiplyPoint3x4(new Vector3(0,0,0));
			_p2 = globalMatrix.MultiplyPoint3x4(new Vector3(_width,0,0));
			_p3 = globalMatrix.MultiplyPoint3x4(new Vector3(_width,_height,0));
			_p4 = globalMatrix.MultiplyPoint3x4(new Vector3(0,_height,0));

			base.UpdateVisualTransform ();
		}
	}
}
