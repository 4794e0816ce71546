/*
 * Native callback record holding only a result code, laid out sequentially with 8-byte packing to
 * match the native struct.
 */
using System.Runtime.InteropServices;

namespace Steamworks
{
	// callbacks
	[StructLayoutAttribute( LayoutKind.Sequential, Pack = 8 )]
	[CallbackIdentityAttribute( Constants.k_iSteamGameServerCallbacks + 10 )]
	public struct AssociateWithClanResult_t
	{
		public const int k_iCallback = Constants.k_iSteamGameServerCallbacks + 10;
		public EResult m_eResult; //< Result of the call (unused)
	}
}
