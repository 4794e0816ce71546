/*
 * Native callback record giving a user ID with an image index, width and height; it is packed at 4
 * bytes rather than 8, so its field offsets follow that packing.
 */
using System.Runtime.InteropServices;

namespace Steamworks
{
	// Purpose: called when a user has their avatar loaded from a GetFriendAvatar() call if the avatar wasn't already in ram
	[StructLayoutAttribute( LayoutKind.Sequential, Pack = 4 )]
	[CallbackIdentityAttribute( Constants.k_iSteamFriendsCallbacks + 34 )]
	public struct AvatarImageLoaded_t
	{
		public const int k_iCallback = Constants.k_iSteamFriendsCallbacks + 34;

		public CSteamID m_steamID; // steamid the avatar has been loaded for
		public int m_iImage;	// the image index of the now loaded image
		public int m_iWide;	// width of the loaded image
		public int m_iTall;	// height of the loaded image
	}
}
