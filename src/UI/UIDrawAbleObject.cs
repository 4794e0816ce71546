/*
 * Base for display objects drawn as textured quads with an atlas material. The corners _p1 to _p4
 * are global-space points that subclasses compute in UpdateVisualTransform. Hit testing and bounds
 * refresh them lazily whenever a transform change has set _visualTransformChanged. It also owns a
 * border colour tween that is created on first use.
 */
using UnityEngine;

namespace UI
{
	public abstract class UIDrawAbleObject : UIObject
	{
		
		internal UIAtlas atlas;
		internal Material mat;
		internal Vector2 _p1;
		internal Vector2 _p2;
		internal Vector2 _p3;
		internal Vector2 _p4;
		internal Vector3[] vertices;
		internal Vector2[] UV;
		
		//number of images under working with
		internal int _imageCount;
		public static Color defaultBorderColor = Color.white;
		/// <summary>
		/// Copies the static default at construction, so later changes to defaultBorderColor affect
		/// only objects created afterwards.
		/// </summary>
		public Color borderColor = defaultBorderColor;
		public bool borders = false;
		public Vector3 userMeshData;
		internal bool _visualTransformChanged = true;
		
		private UITween_BorderColor _borderColorTween;
		
		public UIDrawAbleObject(UIAtlas atlas = null)
		{
			this.atlas = atlas;
			
			if (atlas != null)
			{ mat = atlas.material; }
		}
		
		
		
		
		
		
		
		/// <summary>
		/// One tween instance is created on first use and reused after that, so a new call
		/// retargets it.
		/// </summary>
		public virtual void BorderColorTo(Color color, float duration, ELoopType loopType = ELoopType.OneShoot)
		{
			if (_borderColorTween == null)
			{ _borderColorTween = new UITween_BorderColor(this); }
			
			_borderColorTween.loopType = loopType;
			_borderColorTween.ColorTo(color, duration);
		}
		
		public virtual void BorderColorFromTo(Color startColor, Color finishColor, float duration, ELoopType loopType = ELoopType.OneShoot)
		{
			if (_borderColorTween == null)
			{ _borderColorTween = new UITween_BorderColor(this); }
			
			_borderColorTween.loopType = loopType;
			_borderColorTween.ColorFromTo(startColor, finishColor, duration);
		}
		
		public virtual void StopBorderColorTween()
		{
			if (_borderColorTween != null)
			{ _borderColorTween.Deactivate(); }
		}
		
		
		
		
		
		
		public virtual void UpdateVisualTransform()
		{
			_visualTransformChanged = false;
		}
		
		public override UIObject HitTestPoint(Vector2 point)
		{
			if (_visualTransformChanged) { UpdateVisualTransform(); }
			
			// The quad is split along the p1 to p3 diagonal into two triangles.
			if (MathUtil.isPointInsideTriangle(ref _p1, ref _p2, ref _p3, ref point)
				|| MathUtil.isPointInsideTriangle(ref _p4, ref _p1, ref _p3, ref point)
				)
			{ return this; }
			
			return null;
		}
		
		public override Rect GetBounds()
		{
			if (_visualTransformChanged) { UpdateVisualTransform(); }
			return GUIUtil.CalcRect(ref _p1, ref _p2, ref _p3, ref _p4);
		}
		
		internal override void UpdateTransform()
		{
			base.UpdateTransform();
			
			// With zeroAlignment, the global translation is rounded to whole units after the
			// parent product has been built.
			if (atlas != null && atlas.zeroAlignment)
			{
				globalMatrix.m03 = Mathf.Round(globalMatrix.m03);
				globalMatrix.m13 = Mathf.Round(globalMatrix.m13);
				globalMatrix.m23 = Mathf.Round(globalMatrix.m23);
			}
		}
		
		internal override bool transformChanged
		{ set
			{
				// There is no early return here, so every true also marks the cached corners
				// stale.
				base.transformChanged = value;
				if (value) { _visualTransformChanged = true; }
			}
		}
	}
}
