/*
 * Native callback record of app ID, server IP and port, a secure flag held as a ushort, and a
 * reason code, in sequential 8-byte-packed order.
 */
using System.Runtime.InteropServices;

namespace Steamworks
{
	[StructLayoutAttribute( LayoutKind.Sequential, Pack = 8 )]
	[CallbackIdentityAttribute( Constants.k_iSteamUserCallbacks + 13 )]
	public struct ClientGameServerDeny_t
	{
		public const int k_iCallback = Constants.k_iSteamUserCallbacks + 13;
		public uint m_uAppID;
		public uint m_unGameServerIP;
		public ushort m_usGameServerPort;
		public ushort m_bSecure;
		public uint m_uReason;
	}
}
