/*
 * Native callback record with a result code, three counts of dislike between a candidate and
 * current or clan players, and the candidate's user ID.
 */
using System.Runtime.InteropServices;

namespace Steamworks
{
	// callbacks
	[StructLayoutAttribute( LayoutKind.Sequential, Pack = 8 )]
	[CallbackIdentityAttribute( Constants.k_iSteamGameServerCallbacks + 11 )]
	public struct ComputeNewPlayerCompatibilityResult_t
	{
		public const int k_iCallback = Constants.k_iSteamGameServerCallbacks + 11;
		public EResult m_eResult;
		public int m_cPlayersThatDontLikeCandidate;
		public int m_cPlayersThatCandidateDoesntLike;
		public int m_cClanPlayersThatDontLikeCandidate;
		public CSteamID m_SteamIDCandidate;
	}
}
