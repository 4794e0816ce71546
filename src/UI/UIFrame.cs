/*
 * Serializable image frame: the full size, a trim offset for each side and four UV corners, which
 * UIBitmap turns into quad geometry.
 */
using UnityEngine;
using System;

namespace UI
{
	[Serializable]
	public class UIFrame
	{
		public int w;
		public int h;
		
		//left, right, up, bottom offsets
		public int lOffset;
		public int rOffset;
		public int uOffset;
		public int dOffset;
		
		public Vector2[] UV = new Vector2[4];
	}
}
