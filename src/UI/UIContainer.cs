/*
 * Base for display objects that own an ordered child list. AddChild and AddChildAt first detach a
 * child from any old parent and then assign parent, which marks it dirty and hands down the stage.
 * Dirty flags and the stage spread recursively to descendants. Hit testing walks the children from
 * last to first, and the bounds are the children's bounds combined.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
	public abstract class UIContainer : UIObject
	{
		internal List<UIObject> _children = new List<UIObject>();
		
		protected UIContainer() { }
		
		public int numChildren { get { return _children.Count; } }
		
		/// <summary>
		/// Indexes past the end return null instead of throwing.
		/// </summary>
		public UIObject GetChildAt(int index)
		{
			if (index >= _children.Count) { return null; }
			return _children[index];
		}
		
		public List<UIObject> children { get { return _children; } }
		
		internal override bool transformChanged
		{ set
			{
				// Returns early when the flag is unchanged, so the walk over descendants starts
				// only when this container's own flag flips to true.
				if (_transformChanged == value) { return; }
				base.transformChanged = value;
				
				if (value)
				{
					for(int i = 0, length = _children.Count; i < length; i++)
					{ _children[i].transformChanged = true; }
				}
			}
		}
		
		internal override bool colorChanged
		{ set
			{
				if (_colorChanged == value) { return; }
				base.colorChanged = value;
				
				if(value)
				{
					for(int i = 0, length = _children.Count; i < length; i++)
					{ _children[i].colorChanged = true; }
				}
			}
		}
		
		public override UIStage stage
		{
			internal set
			{
				if (_stage == value) { return; }
				base.stage = value;
				
				// Every child receives the new stage, and each one fires its own stage add or
				// remove event.
				for(int i = 0, length = _children.Count; i < length; i++)
				{ _children[i].stage = _stage; }
			}
		}
		
		public virtual void AddChild(UIObject child)
		{
			if(child.parent != null)
			{ child.parent.RemoveChild(child); }
			
			_children.Add(child);
			child.parent = this;
		}
		
		/// <summary>
		/// Detaching runs first, so if the child already sits in this container, index counts
		/// positions after its removal; an index past the end appends.
		/// </summary>
		public virtual void AddChildAt(UIObject child, int index)
		{
			if(child.parent != null)
			{ child.parent.RemoveChild(child); }
			
			if(index > _children.Count)
			{ _children.Add(child); }
			else
			{ _children.Insert(index, child); }
			
			child.parent = this;
		}
		
		public virtual bool RemoveChild(UIObject child)
		{
			if(_children.Remove(child))
			{
				child.parent = null;
				return true;
			}
			
			return false;
		}
		
		public virtual bool RemoveChildAt(int index)
		{
			if(_children.Count <= index)
			{ return false; }
			
			UIObject obj = _children[index];
			_children.RemoveAt(index);
			obj.parent = null;
			return true;
		}
		
		public virtual int IndexOf(UIObject child)
		{ return _children.IndexOf(child); }
		
		
		
		
		/// <summary>
		/// GetBounds is in global space, so dividing by this container's own scale gives an
		/// unscaled size; e.g. bounds 200 wide at scale.x 2 give width 100.
		/// </summary>
		public override float height { get { return GetBounds().height / _scale.y; } }
		public override float width { get { return GetBounds().width / _scale.x; } }
		
		public override UIObject HitTestPoint(Vector2 point)
		{
			UIObject result = null;
			for (int i = _children.Count - 1; i >= 0; i--)//the latter child overlaps the former, so iterating backwards
			{
				// Hidden or disabled children cannot be hit; the first hit child's result, which
				// may be a deeper descendant, is returned.
				if (!_children[i].visible || !_children[i].enabled)
				{ continue; }
				
				result = _children[i].HitTestPoint(point);
				if (result != null)
				{ break; }
			}
			return result;
		}
		
		public override Rect GetBounds()
		{
			if (_children.Count == 0) { return new Rect(0,0,0,0); }//empty
			
			Rect r = _children[0].GetBounds();
			
			for (int i = 1, length = _children.Count; i < length; i++)
			{ r = GUIUtil.RectSum(r, _children[i].GetBounds()); }
			
			return r;
		}
	}
}
