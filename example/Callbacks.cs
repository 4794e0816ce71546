/*
 * Manual callback dispatch as the host does it: the record type whose CallbackIdentity equals a
 * message's m_iCallback is marshalled from the message's native pointer.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Steamworks;

namespace Example
{
    public static class Callbacks
    {
        public static Type RecordType(int callbackId)
        {
            foreach (Type t in typeof(CallbackMsg_t).Assembly.GetTypes())
            {
                CallbackIdentityAttribute id = t.GetCustomAttribute<CallbackIdentityAttribute>();
                if (id != null && id.Identity == callbackId) return t;
            }
            return null;
        }

        public static object Read(CallbackMsg_t msg)
        {
            Type t = RecordType(msg.m_iCallback);
            if (t == null || Marshal.SizeOf(t) != msg.m_cubParam) return null;
            return Marshal.PtrToStructure(msg.m_pubParam, t);
        }
    }
}
