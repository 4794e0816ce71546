/*
 * A button container that shows one of four visuals (normal, over, down or locked) as a child and
 * swaps them as mouse events arrive. Each swap keeps the child index, so the stacking order is
 * preserved. Hit testing reports the button itself rather than the visual under the point, and
 * while the button is locked the mouse handlers do nothing.
 */
using UnityEngine;

namespace UI
{
	public class UIButton : UIContainer
	{
		internal bool _locked;
		private UIObject _normalObject;
		private UIObject _overObject;
		private UIObject _downObject;
		private UIObject _lockedObject;
		private EButtonState _state;
		
		/// <summary>
		/// Only the normal visual is attached now; the others join when their state is entered.
		/// </summary>
		public UIButton(UIObject normal, UIObject over, UIObject down, UIObject locked)
		{
			_normalObject = normal;
			_overObject = over;
			_downObject = down;
			_lockedObject = locked;
			
			AddChild(normal);
			AddEventListener(EventType.mouseOver, OnMouseOver);
			AddEventListener(EventType.mouseOut, OnMouseOut);
			AddEventListener(EventType.mouseDown, OnMouseDown);
			AddEventListener(EventType.mouseUp, OnMouseUp);
		}
		
		public UIObject normalObject
		{
			get {return _normalObject;}
			set 
			{
				if (_normalObject == value) { return; }
				
				// If this visual is on display, the replacement is inserted at its index, pushing
				// it up one, before it is removed, so the slot is kept.
				if(_state == EButtonState.Normal)
				{
					AddChildAt(value, IndexOf(_normalObject));
					RemoveChild(_normalObject);
				}
				_normalObject = value;
			}
		}
		
		public UIObject overObject
		{
			get {return _overObject;}
			set
			{
				if (_overObject == value) { return; }
				
				if (_state == EButtonState.Over)
				{
					AddChildAt(value, IndexOf(_overObject));
					RemoveChild(_overObject);
				}
				_overObject = value;
			}
		}
		
		public UIObject downObject
		{
			get {return _downObject;}
			set
			{
				if (_downObject == value) { return; }
				
				if (_state == EButtonState.Down)
				{
					AddChildAt(value, IndexOf(_downObject));
					RemoveChild(_downObject);
				}
				
				_downObject = value;
			}
		}
		
		public UIObject lockedObject
		{
			get {return _lockedObject;}
			set
			{
				if (_lockedObject == value) { return; }
				
				if (_state == EButtonState.Locked)
				{
					AddChildAt(value, IndexOf(_lockedObject));
					RemoveChild(_lockedObject);
				}
				_lockedObject = value;
			}
		}
		
		public virtual bool locked
		{
			get{return _locked;}
			set
			{
				if (_locked == value) { return; }
				
				// The state changes before _locked is stored; the state setter does not read
				// _locked.
				if (value) { state = EButtonState.Locked; }
				else { state = EButtonState.Normal; }
				
				_locked = value;
			}
		}
		
		public override UIObject HitTestPoint(Vector2 point)
		{
			// Returns the button rather than the child that was hit, so callers get the button.
			if (base.HitTestPoint(point) != null) { return this; }
			return null;
		}
		
		public EButtonState state
		{
			get {return _state;}
			private set {
				if (_state == value) { return; }
				// Example: with the normal visual at index 0, moving to Over removes it and
				// inserts the over visual at index 0.
				int child = 0;
				
				switch (_state)
				{
					case EButtonState.Normal:
						child = IndexOf(_normalObject);
						RemoveChild(_normalObject);
						break;
					case EButtonState.Over:
						child = IndexOf(_overObject);
						RemoveChild(_overObject);
						break;
					case EButtonState.Down:
						child = IndexOf(_downObject);
						RemoveChild(_downObject);
						break;
					case EButtonState.Locked:
						child = IndexOf(_lockedObject);
						RemoveChild(_lockedObject);
						break;
				}
				_state = value;
				switch (_state)
				{
					case EButtonState.Normal: AddChildAt(_normalObject, child); break;
					case EButtonState.Over: AddChildAt(_overObject, child); break;
					case EButtonState.Down: AddChildAt(_downObject, child); break;
					case EButtonState.Locked: AddChildAt(_lockedObject, child); break;
				}
			}
		}
		
		/// <summary>
		/// Mouse sequence: over goes to Over, down to Down, up to Over and out to Normal; all of
		/// these are ignored while locked.
		/// </summary>
		private void OnMouseDown(EventBase e)
		{ if (_locked) { return; } state = EButtonState.Down; }
		
		private void OnMouseUp(EventBase e)
		{ if (_locked) { return; } state = EButtonState.Over; }
		
		private void OnMouseOver(EventBase e)
		{ if (_locked) { return; } state = EButtonState.Over; }
		
		private void OnMouseOut(EventBase e)
		{ if (_locked) { return; } state = EButtonState.Normal; }
	}
}
