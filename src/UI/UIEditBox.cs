/*
 * Single-line text entry built from a tiled background, a text child and a one-character cursor
 * child laid over it. Focus events start a timer that toggles the cursor every half second, and
 * stop it again. Key-down events become text edits through ProcessKey, and a second timer replays
 * the last handled key until a key-up, the next key-down or focus loss removes it. Every edit goes
 * through the text property, which moves the cursor to the end of the text and raises
 * OnTextChanged.
 */
using UnityEngine;
using System;
using UnityTimer;

namespace UI
{
	public class UIEditBox : UISprite
	{
		/// <summary>
		/// Inset in pixels between the background edge and the text area on each side; a 200 by 30
		/// box gives the text 192 by 22 at (4,4).
		/// </summary>
		const float BORDER = 4;

		UIText _text;
		UITiledBackground _back;
		UIText _cursor;

		/// <summary>
		/// Handle of the cursor blink timer, kept so that focus loss can remove it.
		/// </summary>
		int _interval;

		private int _maxChars = 255;
		/// <summary>
		/// Handle of the key repeat timer, or -1 when no key is repeating; every removal resets it
		/// to -1, so the same handle is not removed twice.
		/// </summary>
		private int _keyRepeatInterval = -1;
		/// <summary>
		/// Key that ProcessKey acts on, both for the first press and for each repeat.
		/// </summary>
		private KeyCode _repeatKey;

		public UIEditBox (UIAtlas atlas, string backImageBaseName, float elementWidth, float elementHeight, UIFontData font, Color color)
		{
			_back = new UITiledBackground(atlas, backImageBaseName, elementWidth, elementHeight);
			AddChild(_back);

			_text = new UIText(atlas);
			_text.SetWidth(elementWidth-BORDER*2);
			_text.SetHeight(elementHeight-BORDER*2);
			_text.alignment = TextAnchor.MiddleLeft;
			_text.font = font;
			_text.color = color;
			_text.position = new Vector2(BORDER,BORDER);
			_text.multiLine = false;
			AddChild(_text);

			// The cursor is a separate zero-width text showing an underscore; it is moved rather
			// than laid out again when the text changes.
			_cursor = new UIText(atlas);
			_cursor.SetWidth(0);
			_cursor.SetHeight(_text.height);
			_cursor.alignment = TextAnchor.MiddleLeft;
			_cursor.font = font;
			_cursor.color = color;
			_cursor.multiLine = false;
			_cursor.text = "_";
			_cursor.enabled = false;
			_cursor.position = _text.position;
			AddChild(_cursor);

			// 145 and 146 are the ids of the focus-in and focus-out events that UIStage sends, so
			// the blink timer follows stage focus.
			AddEventListener(EventType.KeyDown, OnKeyDown);
			AddEventListener(EventType.KeyUp, OnKeyUp);
			AddEventListener(145, OnFocusIn);
			AddEventListener(146, OnFocusOut);
		}

		private void OnFocusIn (EventBase e)
		{
			// The cursor is shown at once, and SetCursor flips it on each tick.
			_interval = Timer.SetInterval(SetCursor, 0.5f, 0.5f);
			_cursor.visible = true;
		}
		private void SetCursor()
		{
			_cursor.visible = !_cursor.visible;
		}
		private void OnFocusOut (EventBase e)
		{
			// Stops the blinking and any running key repeat, so nothing keeps editing the box
			// after it loses focus.
			Timer.RemoveInterval(_interval);
			_cursor.visible = false;
			if (_keyRepeatInterval >= 0) {
				Timer.RemoveInterval(_keyRepeatInterval);
				_keyRepeatInterval = -1;
			}
		}

		public virtual int maxChars { get{ return _maxChars; } set{ _maxChars = value; } }

		public event Action<string> OnTextChanged;
		public string text
		{
			get{ return _text.text; }
			set{ 
				if(_text.text == value) return;
				_text.text = value;
				// The text is left-aligned, so its widest row's width is the x where it ends; text
				// 48 pixels wide puts the cursor at (52,4).
				_cursor.position = _text.position+new Vector2(_text.textWidth,0);
				if(OnTextChanged != null) OnTextChanged(value);
			}
		}

		private void OnKeyUp (EventBase e)
		{
			// Any key release ends the repeat, whichever key started it.
			if (_keyRepeatInterval >= 0) {
				Timer.RemoveInterval(_keyRepeatInterval);
				_keyRepeatInterval = -1;
			}
		}
		/// <summary>
		/// Applies _repeatKey to the text and returns whether the box handles that key; unhandled
		/// keys return false and leave the text alone. Letters, digits and space are added only
		/// while the text is shorter than maxChars, but they still count as handled at the limit.
		/// </summary>
		private bool ProcessKey ()
		{
			string t = _text.text;
			switch(_repeatKey)
			{
			case KeyCode.Backspace:
				// Removes the last character; a one-character or empty text becomes empty.
				if (t.Length > 1) {
					t=t.Remove(t.Length - 1);
				} else {
					t=string.Empty;
				}
				break;

			case KeyCode.A:
			case KeyCode.B:
			case KeyCode.C:
			case KeyCode.D:
			case KeyCode.E:
			case KeyCode.F:
			case KeyCode.G:
			case KeyCode.H:
			case KeyCode.I:
			case KeyCode.J:
			case KeyCode.K:
			case KeyCode.L:
			case KeyCode.M:
			case KeyCode.N:
			case KeyCode.O:
			case KeyCode.P:
			case KeyCode.Q:
			case KeyCode.R:
			case KeyCode.S:
			case KeyCode.T:
			case KeyCode.U:
			case KeyCode.V:
			case KeyCode.W:
			case KeyCode.X:
			case KeyCode.Y:
			case KeyCode.Z:
				if(t.Length<_maxChars)
				{
					// With Shift the enum name is appended, so KeyCode.A adds "A"; without it the
					// key code is cast to a char, and KeyCode.A, whose value is 97, adds 'a'.
					if(UIMain.instance.isShiftDown)
						t+=_repeatKey;
					else
						t+=(char)_repeatKey;
				}
				break;
			case KeyCode.Space:
				if(t.Length<_maxChars)
					t+=" ";
				break;

				// цифр хватит
			case KeyCode.Alpha0:
			case KeyCode.Alpha1:
			case KeyCode.Alpha2:
			case KeyCode.Alpha3:
			case KeyCode.Alpha4:
			case KeyCode.Alpha5:
			case KeyCode.Alpha6:
			case KeyCode.Alpha7:
			case KeyCode.Alpha8:
			case KeyCode.Alpha9:
				// Digit key codes equal their characters' codes, so Alpha7 adds '7'.
				if(t.Length<_maxChars)
					t+=(char)_repeatKey;
				break;
			default:
				return false;
			}
			// Assigning through the property moves the cursor and raises OnTextChanged, but only
			// if the text really changed; at the length limit the key is still reported as
			// handled.
			text = t;
			return true;
		}
		private void OnKeyDown (EventBase e)
		{
			// A new press cancels the previous key's repeat first, so only the latest key repeats.
			if (_keyRepeatInterval >= 0) {
				Timer.RemoveInterval(_keyRepeatInterval);
				_keyRepeatInterval = -1;
			}
			// Keys pressed with Alt or Control are ignored, so shortcuts don't type characters.
			if (UIMain.instance.isAltDown || UIMain.instance.isControlDown)
				return;
			_repeatKey = ((KeyboardEvent)e).key;
			// Only a handled key stops the event from propagating and starts the repeat timer;
			// other keys propagate on to other listeners.
			if (ProcessKey ()) {
				e.StopPropagation ();
				_keyRepeatInterval = Timer.SetInterval (RepeatKey, 0.8f, 0.06f);
			}
		}

		private void RepeatKey ()
		{
			// The result is ignored, so a repeating letter keeps firing but stops adding text once
			// maxChars is reached.
			ProcessKey ();
		}

		public override UIObject HitTestPoint (Vector2 point)
		{
			// A hit on any child, whether background, text or cursor, is reported as the edit box
			// itself, so pointer targeting lands on the box rather than on its parts.
			UIObject obj = base.HitTestPoint (point);
			if(obj != null) return this;
			return null;
		}
	}
}
