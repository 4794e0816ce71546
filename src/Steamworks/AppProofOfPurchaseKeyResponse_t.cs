/*
 * Native callback record carrying a result code, an app ID and a key string marshalled from a
 * fixed 64-character inline buffer.
 */
using System.Runtime.InteropServices;

namespace Steamworks
{
	[StructLayoutAttribute( LayoutKind.Sequential, Pack = 8 )]
	[CallbackIdentityAttribute( Constants.k_iSteamAppsCallbacks + 13 )]
	public struct AppProofOfPurchaseKeyResponse_t
	{
		public const int k_iCallback = Constants.k_iSteamAppsCallbacks + 13;
		public EResult m_eResult;
		public uint m_nAppID;
		[MarshalAsAttribute( UnmanagedType.ByValTStr, SizeConst = 64 )]
		public string m_rgchKey;
	}
}
