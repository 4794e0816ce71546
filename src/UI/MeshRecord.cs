/*
 * Holds mesh buffers for up to a fixed number of quads, four vertices and six triangle indices
 * each, along with a dynamic Unity mesh; imagesCount moves the used range by rewriting only the
 * triangles array.
 */
using UnityEngine;

namespace UI
{
	internal class MeshRecord
	{
		public Vector3[] vertices;
		public Vector2[] UV;
		public Vector2[] UV2;
		public int[] triangles;
		public Color[] colors;
		public Mesh mesh;
		
		private int _currentImages;
		
		public MeshRecord(int maxImagesCount)
		{
			vertices = new Vector3[maxImagesCount * 4];
			UV = new Vector2[maxImagesCount * 4];
			UV2 = new Vector2[maxImagesCount * 4];
			triangles = new int[maxImagesCount * 6];
			colors = new Color[maxImagesCount * 4];
			
			mesh = new Mesh();
			mesh.MarkDynamic();
			mesh.Clear();
		}
		
		public int imagesCount
		{
			get { return _currentImages; }
			set
			{
				if (_currentImages == value) { return; }
				
				// Zeroed indices turn the dropped quads into zero-area triangles; value must not
				// exceed the constructor's count, or the writes run out of range.
				if (_currentImages > value)
				{
					//set something to 0 because we want to hide irrelevant objects
					int from = value * 6;
					int to = _currentImages * 6;
					for (int i = from; i < to; i++)
					{ triangles[i] = 0; }
				}
				else
				{
					//fill boilers
					int p;
					int t;
					// Quad i uses vertices 4i to 4i+3 as triangles (0,1,3) and (1,2,3); e.g. i=2
					// writes 8,9,11,9,10,11 at indices 12 to 17.
					for (int i = _currentImages; i < value; i++)
					{
						p = i * 4;
						t = i * 6;
						triangles[t] = p;
						triangles[t + 1] = p + 1;
						triangles[t + 2] = p + 3;
						triangles[t + 3] = p + 1;
						triangles[t + 4] = p + 2;
						triangles[t + 5] = p + 3;
					}
				}
				
				_currentImages = value;
			}
		}
	}
}
