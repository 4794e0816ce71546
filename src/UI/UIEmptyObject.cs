/*
 * Invisible rectangle used only for hit testing and bounds, sized by SetWidth and SetHeight and
 * 200 by 100 until they are called. Size changes only mark the transform dirty, and HitTestPoint
 * and GetBounds recompute the four transformed corners on demand.
 */
using UnityEngine;
using UnityTimer;

namespace UI
{
	public class UIEmptyObject : UIDrawAbleObject
	{
		private float _width = 200f;
		private float _height = 100f;

		public UIEmptyObject ()
			: base(null)
		{
		}

		public override float width {
			get {
				return _width;
			}
		}
		public void SetWidth(float width)
		{
			if(_width == width) return;
			_transformChanged = true;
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
			_transformChanged = true;
			_height = height;
		}

		internal override void UpdateTransform ()
		{
			base.UpdateTransform ();

			// Corners go through the full global matrix, so a rotated or scaled parent yields a
			// rotated or scaled quad.
			_p1 = globalMatrix.MultiplyPoint3x4(new Vector3(0,0,0));
			_p2 = globalMatrix.MultiplyPoint3x4(new Vector3(_width,0,0));
			_p3 = globalMatrix.MultiplyPoint3x4(new Vector3(_width,_height,0));
			_p4 = globalMatrix.MultiplyPoint3x4(new Vector3(0,_height,0));
		}

		public override UIObject HitTestPoint (Vector2 point)
		{
			if(_transformChanged) UpdateTransform ();
			// The quad is split along its p1 to p3 diagonal into two triangles, which together
			// cover it even after a transform.
			if(MathUtil.isPointInsideTriangle(ref _p1, ref _p2, ref _p3, ref point)
			   ||
			   MathUtil.isPointInsideTriangle(ref _p4, ref _p1, ref _p3, ref point))
			{
				return this;
			}
			return null;
		}
		public override Rect GetBounds ()
		{
			if(_transformChanged) UpdateTransform ();
			return GUIUtil.CalcRect(ref _p1, ref _p2, ref _p3, ref _p4);
		}
	}
}
