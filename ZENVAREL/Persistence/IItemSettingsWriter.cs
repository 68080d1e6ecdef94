/*
 * Extends the settings reader with typed Set overloads for strings, booleans, integers, GUIDs,
 * URIs, XML elements and lists. It also adds a Save call, so a single object can both read and
 * write the same settings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;


namespace ZENVAREL.Persistence
{
    public interface IItemSettingsWriter : IItemSettingsReader
    {
        void Set(String strName, String strValue);
        void Set(String strName, Boolean Value);
        void Set(String strName, Int32 Value);
        void Set(String strName, Int64 Value);

        void Set(String strName, Guid gId);
        void Set(String strName, Uri uri);
        void Set(String strName, XElement xeValue);

        void Set( String strName, List<String> Values);
        void Set(String strName, List<int> Values);
        void Save();
    }
}
