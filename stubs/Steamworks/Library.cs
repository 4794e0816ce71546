/*
 * Stand-in of the Steamworks library types (not the library itself) that the callback records
 * use: the callback id attribute, the callback id bases, two result enums and the user id.
 */
using System;

namespace Steamworks
{
    [AttributeUsage(AttributeTargets.Struct)]
    public class CallbackIdentityAttribute : Attribute
    {
        public CallbackIdentityAttribute(int callbackNum) { Identity = callbackNum; }

        public int Identity { get; private set; }
    }

    public static class Constants
    {
        public const int k_iSteamUserCallbacks = 100;
        public const int k_iSteamGameServerCallbacks = 200;
        public const int k_iSteamFriendsCallbacks = 300;
        public const int k_iSteamUtilsCallbacks = 700;
        public const int k_iSteamAppsCallbacks = 1000;
    }

    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2
    }

    public enum ECheckFileSignature
    {
        k_ECheckFileSignatureInvalidSignature = 0,
        k_ECheckFileSignatureValidSignature = 1
    }

    public struct CSteamID
    {
        public ulong m_SteamID;
    }
}
