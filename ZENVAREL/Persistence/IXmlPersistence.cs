using System.Linq;
using System.Xml;


namespace ZENVAREL.Persistence
{
    /// <summary>
    /// Applies the XML Persistence contract
    /// </summary>
    public interface IXmlPersistence
    {
        /// <summary>
        /// Saves the state of the instance to an XmlWriter as an XML stream. 
        /// </summary>
        /// <param name="xwDestination">The XML Writer</param>
        void Save(XmlWriter xwDestination);
        /// <summary>
        /// Loads the state of the instance from the XmlNode. 
        /// </summary>
        /// <param name="xnSource">The XmlNode to read from</param>
        void Load(XmlNode xnSource);
    }
}
