/*
 * Draws one atlas image, or a whole texture, as a quad. The frame supplies the size, trim offsets
 * and UVs. UpdateVisualTransform maps the full frame rectangle to global corners for hit testing
 * and bounds, and maps the trimmed rectangle to mesh vertices with y negated.
 */
using UnityEngine;

namespace UI
{
	public class UIBitmap : UIDrawAbleObject
	{
		private UIAtlasFrame image;
		
		public UIBitmap(UIAtlas atlas, string imageName) : base(atlas)
		{
			this.imageName = imageName;
			_imageCount = 1;
			vertices = new Vector3[4];
		}
		
		/// <summary>
		/// Builds a frame that covers the entire main texture; upsideDown puts v=1 on the first
		/// corner, which flips the image vertically.
		/// </summary>
		public UIBitmap(Material mat, bool upsideDown = true) : base(null)
		{
			_imageCount = 1;
			vertices = new Vector3[4];
			UV = new Vector2[4];
			
			if (upsideDown)
			{
				UV[0] = new Vector2(0, 1);
				UV[1] = new Vector2(1, 1);
				UV[2] = new Vector2(1, 0);
				UV[3] = new Vector2(0, 0);
			}
			else
			{
				UV[0] = new Vector2(0, 0);
				UV[1] = new Vector2(1, 0);
				UV[2] = new Vector2(1, 1);
				UV[3] = new Vector2(0, 1);
			}
			
			image = new UIAtlasFrame();
			image.UV = UV;
			image.w = mat.mainTexture.width;
			image.h = mat.mainTexture.height;
			
			this.mat = mat;
		}
		
		public virtual string imageName
		{
			get { return image.name; }
			set
			{
				if (image != null && image.name == value) { return; }
				image = atlas.GetImageProperties(value);
				// Assigns the frame's own UV array reference, not a copy.
				UV = image.UV;
				_visualTransformChanged = true;
			}
		}
		
		public override float width
		{ get { return image.w; } }
		
		public override float height
		{ get { return image.h; } }
		
		public override void UpdateVisualTransform()
		{
			if (_transformChanged) { UpdateTransform(); }
			
			_p1 = globalMatrix.MultiplyPoint3x4(new Vector3(0, 0, 0));
			_p2 = globalMatrix.MultiplyPoint3x4(new Vector3(image.w, 0, 0));
			_p3 = globalMatrix.MultiplyPoint3x4(new Vector3(image.w, image.h, 0));
			_p4 = globalMatrix.MultiplyPoint3x4(new Vector3(0, image.h, 0));
			
			// The vertices span only the trimmed area: e.g. w 64 with lOffset 4 and rOffset 6
			// covers local x from 4 to 58. The order is (l,u), (w-r,u), (w-r,h-d), (l,h-d),
			// matching the two-triangle split of a quad.
			Vector3 v = globalMatrix.MultiplyPoint3x4(new Vector3(image.lOffset, image.uOffset, 0));
			vertices[0].Set(v.x, -v.y, 0);
			v = globalMatrix.MultiplyPoint3x4(new Vector3(image.w-image.rOffset, image.uOffset, 0));
			vertices[1].Set(v.x, -v.y, 0);
			v = globalMatrix.MultiplyPoint3x4(new Vector3(image.w-image.rOffset, image.h-image.dOffset, 0));
			vertices[2].Set(v.x, -v.y, 0);
			v = globalMatrix.MultiplyPoint3x4(new Vector3(image.lOffset, image.h-image.dOffset, 0));
			vertices[3].Set(v.x, -v.y, 0);
			
			base.UpdateVisualTransform();
		}
	}
}
