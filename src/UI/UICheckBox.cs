/*
 * A toggle container with the same four-state visual swapping as a button, plus a label and a
 * selected mark. Pressing the mouse moves it to Down and flips selected, which attaches or
 * detaches the mark and raises OnStateChanged. Radio groups listen to that event and lock the
 * chosen box. The state visuals swap in place, so they stay below the label that was added after
 * them.
 */
using UnityEngine;

namespace UI
{
	public class UICheckBox : UIContainer
	{
		public event StateChangedDelegate OnStateChanged;
		public delegate void StateChangedDelegate(UICheckBox sender, bool newState);
		
		internal bool _locked;
		internal bool _selected;
		private UIObject _normalObject;
		private UIObject _overObject;
		private UIObject _downObject;
		private UIObject _lockedObject;
		private UIObject _selectedObject;
		private EButtonState _state;
		private UIText _labelText;
		
		/// <summary>
		/// The children start as the normal visual and then the label; the other visuals are kept
		/// for later states.
		/// </summary>
		public UICheckBox(
			UIObject normal,
			UIObject over,
			UIObject down,
			UIObject locked,
			UIObject selected,
			UIText labelText
			)
		{
			_normalObject = normal;
			_overObject = over;
			_downObject = down;
			_lockedObject = locked;
			_selectedObject = selected;
			
			AddChild(normal);
			
			_labelText = labelText;
			AddChild(_labelText);
			
			AddEventListener(EventType.mouseOver, OnMouseOver);
			AddEventListener(EventType.mouseOut, OnMouseOut);
			AddEventListener(EventType.mouseDown, OnMouseDown);
			AddEventListener(EventType.mouseUp, OnMouseUp);
		}
		
		public UIText labelText
		{ get { return _labelText; } }
		
		public UIObject normalObject
		{
			get {return _normalObject;}
			set 
			{
				if (_normalObject == value) { return; }
				
				// The replacement goes in at the shown visual's index, pushing that visual up one
				// before it is removed, so the slot and the stacking stay the same.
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
				
				// Locking forces the Locked visual, and unlocking returns to Normal whatever the
				// pointer is doing; the state switch happens before _locked is stored.
				if (value) { state = EButtonState.Locked; }
				else { state = EButtonState.Normal; }
				
				_locked = value;
			}
		}
		
		public override UIObject HitTestPoint(Vector2 point)
		{
			// Returns the checkbox itself when any child is hit, including the label or the mark.
			if (base.HitTestPoint(point) != null) { return this; }
			return null;
		}
		
		public EButtonState state
		{
			get {return _state;}
			private set {
				if (_state == value) { return; }
				// The new visual takes the old one's index; e.g. Normal at 0 going to Down puts
				// the down visual at 0, beneath the label.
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
		
		private void OnMouseDown(EventBase e)
		{
			if (_locked) { return; }
			// The Down visual is shown before selected flips, so listeners to OnStateChanged, such
			// as a radio group locking the box, act on it afterwards.
			state = EButtonState.Down;
			selected = !_selected;
		}
		
		private void OnMouseUp(EventBase e)
		{ if (_locked) { return; } state = EButtonState.Over; }
		
		private void OnMouseOver(EventBase e)
		{ if (_locked) { return; } state = EButtonState.Over; }
		
		private void OnMouseOut(EventBase e)
		{ if (_locked) { return; } state = EButtonState.Normal; }
		
		public bool selected
		{
			get {return _selected;}
			set
			{
				if (_selected == value) { return; }
				
				_selected = value;
				if (_selected) {
					// The mark is appended, so it comes last in child order and is hit-tested
					// first.
					AddChild(_selectedObject);
				}else{
					RemoveChild(_selectedObject);
				}
				
				// Raised for changes in either direction, after the mark has been attached or
				// removed.
				if (OnStateChanged != null) { OnStateChanged(this, _selected); }
			}
		}
	}
}
