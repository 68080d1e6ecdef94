/*
 * Extension methods that select a child node by XPath and convert its inner text to a bool, an int
 * or an enum value. They return the given default when the container is null or no node matches.
 */
using System;
using System.Xml;

namespace ZENVAREL.ServicesModel.Persistence
{
    public static class XmlNodeExtensions
    {
        public static bool ValueOrDefault(this XmlNode xnContainer, String strNodeName, bool bDefault)
        {
            XmlNode xnNode = xnContainer?.SelectSingleNode(strNodeName);
            if (xnNode != null)
            {
                // XmlConvert accepts "true", "false", "1" and "0"; any other text throws
                // FormatException instead of yielding the default.
                return XmlConvert.ToBoolean(xnNode.InnerText);
            }
            return bDefault;
        }
        public static int ValueOrDefault(this XmlNode xnContainer, String strNodeName, int nDefault)
        {
            XmlNode xnNode = xnContainer?.SelectSingleNode(strNodeName);
            if (xnNode != null)
            {
                // Malformed or out-of-range text throws rather than falling back to the default.
                return XmlConvert.ToInt32(xnNode.InnerText);
            }
            return nDefault;
        }
        public static T ValueOrDefault<T>(this XmlNode xnContainer, String strNodeName, T Default ) where T : System.Enum
        
        {
            XmlNode xnNode = xnContainer?.SelectSingleNode(strNodeName);
            if (xnNode != null)
            {
                try
                {
                    // Accepts a member name or numeric text. Unrecognised text raises
                    // ArgumentException, which is caught so the default is returned.
                    return (T)Enum.Parse(typeof(T), xnNode.InnerText);
                }
                catch (ArgumentException)
                {

                }
            }
            return Default;
        }

    }
}
