/*
 * Serializable atlas frame that adds a name to the UIFrame size, offsets and UVs.
 */
using System;

namespace UI
{
	[Serializable]
	public class UIAtlasFrame : UIFrame
	{
		public string name;//can be deleted, for optimization
	}
}
