/*
 * Contract for reading named settings by type. Each TryGet overload reports through its return
 * value whether it succeeded, and delivers the value through a ref or out argument. The
 * GetOrDefault overloads return the value directly, or the supplied default.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZENVAREL.Persistence
{
    public interface IItemSettingsReader
    {
        Boolean TryGet(String strName, ref String strValue);
        Boolean TryGet(String strName, ref Boolean bValue);
        Boolean TryGet(String strName, ref Int32 nValue);
        Boolean TryGet(String strName, ref ushort uValue);
        Boolean TryGet(String strName, ref long nValue);
        /// <summary>
        /// Unlike the other TryGet overloads, this one uses out, so the caller need not initialise
        /// the element before the call.
        /// </summary>
        Boolean TryGet(String strName, out XElement xeValue);
        Boolean TryGet(String strName, ref List<String> Values);

        Boolean TryGet(String strName, ref List<int> Values);
        Boolean TryGet(String strName, ref Guid gId);

        /// <summary>
        /// The caller passes a UriKind to state whether an absolute or a relative URI is expected.
        /// </summary>
        Boolean TryGet(String strName, UriKind kind, ref Uri uri);

        String GetOrDefault(String strName, String strDefault);
        Boolean GetOrDefault(String strName, Boolean bDefault);
        Int32 GetOrDefault(String strName, Int32 nDefault);
        UInt16 GetOrDefault(String strName, UInt16 nDefault);
        Int64 GetOrDefault(String strName, Int64 nDefault);
    }
}
