/*
 * Record for manual callback dispatch: m_iCallback matches a callback struct's k_iCallback, while
 * m_pubParam and m_cubParam give the location and byte size of that struct's native data.
 */
using System;
using System.Runtime.InteropServices;

namespace Steamworks
{
	/// <summary>
	/// Internal structure used in manual callback dispatch
	/// </summary>
	[StructLayoutAttribute( LayoutKind.Sequential, Pack = 8 )]
	public struct CallbackMsg_t
	{
		public int m_hSteamUser;	// Specific user to whom this callback applies.
		public int m_iCallback;		// Callback identifier.  (Corresponds to the k_iCallback enum in the callback structure.)
		public IntPtr m_pubParam;	// Points to the callback structure
		public int m_cubParam;		// Size of the data pointed to by m_pubParam
	}
}
