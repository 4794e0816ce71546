/*
 * Native callback record holding a single file-signature check result, laid out sequentially with
 * 8-byte packing.
 */
using System.Runtime.InteropServices;

namespace Steamworks
{
	// callbacks
	[StructLayoutAttribute( LayoutKind.Sequential, Pack = 8 )]
	[CallbackIdentityAttribute( Constants.k_iSteamUtilsCallbacks + 5 )]
	public struct CheckFileSignature_t
	{
		public const int k_iCallback = Constants.k_iSteamUtilsCallbacks + 5;
		public ECheckFileSignature m_eCheckFileSignature;
	}
}
