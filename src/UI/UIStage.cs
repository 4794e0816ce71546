/*
 * Root of the display tree and holder of keyboard focus. Moving focus sends a focus-out event to
 * the old object and then a focus-in event to the new one. Hit tests that find nothing fall back
 * to the stage itself.
 */
using UnityEngine;

namespace UI
{
	public sealed class UIStage : UISprite
	{
		private UIObject _focusObject;

		private EventBase _focusInEvent = new EventBase(145);
		private EventBase _focusOutEvent = new EventBase(146);

		internal int _stageWidth;
		internal int _stageHeight;

		internal UIStage(int width, int height)
		{
			_focusObject = this;
			_stage = this;
			_stageWidth = width;
			_stageHeight = height;
		}

		public UIObject focusObject
		{
			get
			{
				// A focused object that has left the tree or become hidden is replaced by the
				// stage the next time focus is read.
				if (!_focusObject.IsChildOf (this) || !_focusObject.visibleInHierarchy)
					focusObject = this;
				return _focusObject;
			}
			set
			{
				UIObject temp = value;
				// Null, foreign or hidden targets mean the stage; a target with focus disabled
				// leaves focus where it was.
				if(temp == null || !temp.IsChildOf(this) || !temp.visibleInHierarchy)
					temp = this;
				if (_focusObject == temp || !temp.focusEnabled)
					return;
				// Focus-out reaches the old object before _focusObject changes, so its handler
				// still sees itself as focused.
				if(_focusObject != null)
					_focusOutEvent.ExecuteEvent (_focusObject);
				_focusObject = temp;
				if(_focusObject != null)
					_focusInEvent.ExecuteEvent (_focusObject);
			}
		}

		public override UIObject HitTestPoint (Vector2 point)
		{
			UIObject obj = base.HitTestPoint (point);
			// Points that hit nothing land on the stage, so every point has a target.
			if (obj == null)
			{
				obj=this;
			}
			return obj;
		}
		//--properties-------------
		public int stageWidth
		{
			get{ return _stageWidth; }
		}
		public int stageHeight
		{
			get{ return _stageHeight; }
		}

		internal void Destroy()
		{
			// Sends focus-out to whatever is focused, which for an edit box stops its timers.
			focusObject = this;
		}
	}
}
