/*
 * Draws one atlas image cut to a fraction of its size, filling rightward, leftward or upward
 * according to type. Setting progress or type only marks the visual transform dirty.
 * UpdateVisualTransform then trims both the quad corners and the matching texture coordinates, so
 * the visible part shows the image unstretched.
 */
using UnityEngine;
using UnityTimer;

namespace UI
{
	public class UIProgressBar: UIDrawAbleObject
	{
		/// <summary>
		/// Full image frame; its UV array is the source that every trimmed UV is interpolated from.
		/// </summary>
		internal UIAtlasFrame image;
		internal float _progress;
		internal EProgressBarType _type = EProgressBarType.Right;

		public UIProgressBar(UIAtlas atlas, string imageName) : base(atlas)
		{
			this.imageName = imageName;
			_imageCount = 1;
			vertices = new Vector3[4];
		}

		public virtual string imageName
		{
			get{ return image.name; }
			set{
				if(image != null && image.name == value) return;
				image = atlas.GetImageProperties(value);
				// UV is a copy because UpdateVisualTransform overwrites entries of it, and the
				// atlas frame's own coordinates must stay intact.
				UV = image.UV.Clone() as Vector2[];
				_visualTransformChanged = true;
			}
		}

		public override float width {
			get {
				return image.w;
			}
		}
		public override float height {
			get {
				return image.h;
			}
		}

		public float progress
		{
			get{ return _progress; }
			set{ 
				if(_progress == value) return;
				// Values above 1 are held at 1.
				if(value > 1)
					_progress = 1;
				else
					_progress = value;
				_visualTransformChanged = true;
			}
		}
		public EProgressBarType type
		{
			get{ return _type; }
			set{
				if(_type == value) return;
				_type = value;
				// Each type trims different UV entries, so switching starts from a fresh copy
				// instead of keeping the previous type's trimmed pair.
				UV = image.UV.Clone() as Vector2[];
				_visualTransformChanged = true;
			}
		}

		public override void UpdateVisualTransform ()
		{
			if(_transformChanged) UpdateTransform();


			// Corners run clockwise from top left in local space, with y growing downward, and
			// UV[0] to UV[3] follow the same order.
			switch(type)
			{
			case EProgressBarType.Up:
				// Up keeps the bottom part: the top edge drops to (1-progress)*h, and the top UVs
				// move up from the bottom UVs by progress; with h 40 and progress 0.25 the top
				// edge is at 30.
				_p1 = globalMatrix.MultiplyPoint3x4(new Vector3(0,(1-_progress)*image.h,0));
				_p2 = globalMatrix.MultiplyPoint3x4(new Vector3(image.w,(1-_progress)*image.h,0));
				_p3 = globalMatrix.MultiplyPoint3x4(new Vector3(image.w,image.h,0));
				_p4 = globalMatrix.MultiplyPoint3x4(new Vector3(0,image.h,0));

				UV[0] = image.UV[3]+(image.UV[0]-image.UV[3])*_progress;
				UV[1] = image.UV[2]+(image.UV[1]-image.UV[2])*_progress;
				break;
			case EProgressBarType.Right:
				// Right keeps the left part: with w 200 and progress 0.25 the right edge is at x
				// 50, and UV[1] and UV[2] lie a quarter of the way from the left UVs.
				_p1 = globalMatrix.MultiplyPoint3x4(new Vector3(0,0,0));
				_p2 = globalMatrix.MultiplyPoint3x4(new Vector3(_progress*image.w,0,0));
				_p3 = globalMatrix.MultiplyPoint3x4(new Vector3(_progress*image.w,image.h,0));
				_p4 = globalMatrix.MultiplyPoint3x4(new Vector3(0,image.h,0));

				UV[1] = image.UV[0]+(image.UV[1]-image.UV[0])*_progress;
				UV[2] = image.UV[3]+(image.UV[2]-image.UV[3])*_progress;
				break;
			case EProgressBarType.Left:
				// Left keeps the right part, moving the left edge and UV[0] and UV[3] by
				// 1-progress toward the right.
				_p1 = globalMatrix.MultiplyPoint3x4(new Vector3((1-_progress)*image.w,0,0));
				_p2 = globalMatrix.MultiplyPoint3x4(new Vector3(image.w,0,0));
				_p3 = globalMatrix.MultiplyPoint3x4(new Vector3(image.w,image.h,0));
				_p4 = globalMatrix.MultiplyPoint3x4(new Vector3((1-_progress)*image.w,image.h,0));

				UV[0] = image.UV[0]+(image.UV[1]-image.UV[0])*(1-_progress);
				UV[3] = image.UV[3]+(image.UV[2]-image.UV[3])*(1-_progress);
				break;
			default:
				Debug.LogError("not implemented");
				break;
			}

			// y is negated when it is copied into the vertex array, the same flip that UIText and
			// UISheetAnimation apply.
			vertices[0].Set(_p1.x, -_p1.y, 0);
			vertices[1].Set(_p2.x, -_p2.y, 0);
			vertices[2].Set(_p3.x, -_p3.y, 0);
			vertices[3].Set(_p4.x, -_p4.y, 0);

			base.UpdateVisualTransform ();
		}
	}
}
