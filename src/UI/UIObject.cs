/*
 * Base of the display objects: local position, rotation, scale and colour combine with the parent
 * chain into a global matrix and a global colour. Setters only raise dirty flags. UpdateTransform
 * and UpdateColor recompute lazily, first refreshing any dirty ancestor, so readers such as
 * globalPosition call them on demand. Reparenting sets both flags and takes the parent's stage,
 * which fires stage events when it changes. Colour and move tweens are created on first use and
 * reused.
 */
using UnityEngine;

namespace UI
{
	public abstract class UIObject : EventDispatcher
	{
		public string name;
		public object userData;
		public bool visible = true;
		public bool enabled = true;
		
		private bool _focusEnabled = true;
		private UITween_Move _moveTween;
		private UITween_Color _colorTween;
		
		protected internal Vector2 _position = Vector2.zero;
		internal bool _transformChanged = true;
		internal float _rotation;
		internal Quaternion _rotationQuaternion = Quaternion.identity;
		protected internal Vector2 _scale = new Vector2(1, 1);
		internal Color _color = Color.white;
		internal Color _globalColor = Color.white;
		internal bool _colorChanged;
		
		//global parameters
		internal UIStage _stage;
		internal Matrix4x4 localMatrix = Matrix4x4.identity;
		internal Matrix4x4 globalMatrix = Matrix4x4.identity;
		protected internal UIContainer _parent;
		
		
		
		
		
		
		/// <summary>
		/// The default name is whatever ToString returns for the instance.
		/// </summary>
		public UIObject()
		{ name = ToString(); }
		
		
		
		
		
		
		//tweens
		public virtual void ColorTo(Color color, float duration, ELoopType loopType = ELoopType.OneShoot)
		{
			if (_colorTween == null)
			{ _colorTween = new UITween_Color(this); }
			
			_colorTween.loopType = loopType;
			_colorTween.ColorTo(color, duration);
		}
		
		public virtual void ColorFromTo(Color startColor, Color finishColor, float duration, ELoopType loopType = ELoopType.OneShoot)
		{
			if (_colorTween == null)
			{ _colorTween = new UITween_Color(this); }
			
			_colorTween.loopType = loopType;
			_colorTween.ColorFromTo(startColor, finishColor, duration);
		}
		
		public virtual void StopColorTween()
		{
			if (_colorTween != null)
			{ _colorTween.Deactivate(); }
		}
		
		
		
		/// <summary>
		/// Unlike the colour tweens, moves take no loop type.
		/// </summary>
		public virtual void MoveTo(Vector2 position, float duration)
		{
			if (_moveTween == null)
			{ _moveTween = new UITween_Move(this); }
			
			_moveTween.MoveTo(position, duration);
		}
		
		public virtual void StopMoveTween()
		{
			if (_moveTween != null)
			{ _moveTween.Deactivate(); }
		}
		
		
		
		
		
		
		//stage will be changed after adding object to another object which is attached to stage or after removing current object from parent
		public virtual UIStage stage
		{
			get { return _stage; }
			internal set
			{
				if (_stage == value) { return; }
				_stage = value;
				// The event is stageRemove when the new stage is null and stageAdd otherwise,
				// which includes a direct switch between two stages.
				new EventBase(_stage == null ? EventType.stageRemove : EventType.stageAdd).ExecuteEvent(this);
			}
		}
		
		
		
		public bool focusEnabled
		{
			get {	return _focusEnabled; }
			set
			{
				if (_focusEnabled == value) { return; }
				
				_focusEnabled = value;
			}
		}
		
		public virtual bool visibleInHierarchy
		{ get { return visible ? (_parent == null ? true : _parent.visibleInHierarchy) : false; } }
		
		public virtual bool IsChildOf(UIContainer obj)
		{
			for (UIContainer p = _parent; p != null; p = p._parent)
			{ if (p == obj) { return true; } }
			
			return false;
		}
		
		
		
		
		public virtual Vector2 position { 
			get { return _position; }
			set
			{
				if(_position == value) { return; }
				// Equal positions leave the object clean; otherwise the flag is raised before the
				// field changes.
				transformChanged = true;
				_position = value;
			}
		}
		
		public virtual Vector2 globalPosition
		{
			get
			{
				if (_transformChanged) { UpdateTransform(); }
				Vector3 v = globalMatrix.MultiplyPoint3x4(new Vector3(0, 0, 0));
				return new Vector2(v.x, v.y);
			}
		}
		
		internal virtual bool transformChanged { set { _transformChanged = value; } }
		internal virtual bool colorChanged { set { _colorChanged = value; }}
		
		public virtual float rotation {
			get { return _rotation; }
			set
			{
				// Rotation has no equality check, so any write marks the transform dirty; the
				// angle is in degrees about Z.
				transformChanged = true;
				_rotation = value;
				_rotationQuaternion = Quaternion.Euler(new Vector3(0, 0, _rotation));
			}
		}
		
		public virtual Vector2 scale 
		{
			get { return _scale; }
			set {
				transformChanged = true;
				_scale = value;
			}
		}
		
		public virtual void SetScale(float scale)
		{
			transformChanged = true;
			// Set changes the stored vector in place to give a uniform scale.
			_scale.Set(scale, scale);
		}
		
		public virtual float scaledWidth { 
			get { return width * _scale.x;}
			// Solves for the scale that gives the requested size; e.g. width 50 and value 100 give
			// scale.x 2. A zero width makes the division infinite or NaN.
			set{scale = new Vector2(value/width, _scale.y);}
		}
		
		public virtual float scaledHeight {
			get {return height * _scale.y;}
			set{scale = new Vector2(_scale.x, value/height);}
		}
		
		public abstract float width
		{ get; }
		
		public abstract float height
		{ get; }
		
		public virtual UIContainer parent
		{
			get {return _parent;}
			// Both dirty flags are raised first, so a container also flags all of its descendants
			// for recomputation.
			protected internal set {
				colorChanged = true;
				transformChanged = true;
				_parent = value;
				
				//set global parameters
				if(_parent == null) { stage = null; }
				else{ stage = _parent._stage; }
			}
		}
		
		public virtual Color color
		{
			get { return _color; }
			set
			{
				if(value == _color) {return;}
				colorChanged = true;
				_color = value;
			}
		}
		
		public virtual float alpha
		{
			get { return _color.a; }
			set
			{
				if(_color.a == value) { return; }
				colorChanged = true;
				_color.a = value;
			}
		}
		
		//don't want to override this
		internal virtual void UpdateTransform()
		{
			// Example: position (10,0) with no rotation and scale 1, under a parent whose global
			// origin is (5,5), gives a global origin of (15,5).
			localMatrix.SetTRS(_position, _rotationQuaternion, _scale);
			
			if (_parent == null)
			{ globalMatrix = localMatrix; }
			else
			{
				// A dirty parent is refreshed first, recursing up to the first clean ancestor or
				// to the root.
				if (_parent._transformChanged) { _parent.UpdateTransform(); }
				globalMatrix = _parent.globalMatrix * localMatrix;
			}
			_transformChanged = false;
		}
		
		//don't want to override this
		internal virtual void UpdateColor()
		{
			if (_parent == null)
			{ _globalColor = _color; }
			else
			{
				if (_parent._colorChanged) { _parent.UpdateColor(); }
				// Colours multiply per channel; e.g. alpha 1 under a parent with global alpha 0.5
				// yields 0.5.
				_globalColor = _color * _parent._globalColor;
			}
			_colorChanged = false;
		}
		
		
		
		
		
		
		public abstract UIObject HitTestPoint(Vector2 point);
		
		public abstract Rect GetBounds();
	}
}
