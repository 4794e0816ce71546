/*
 * Callback record pairing a clan ID with an officer count; the success flag is a byte, so it keeps
 * a one-byte width in the marshalled layout.
 */
using System.Runtime.InteropServices;

namespace Steamworks
{
	// Purpose: the result of a request for the list of officers in the clan
	[StructLayoutAttribute( LayoutKind.Sequential, Pack = 8 )]
	[CallbackIdentityAttribute( Constants.k_iSteamFriendsCallbacks + 35 )]
	public struct ClanOfficerListResponse_t
	{
		public const int k_iCallback = Constants.k_iSteamFriendsCallbacks + 35;

		public CSteamID m_steamIDClan;
		public int m_cOfficers; // officer count returned
		public byte m_bSuccess;  // true if we're returning valid data
	}
}
