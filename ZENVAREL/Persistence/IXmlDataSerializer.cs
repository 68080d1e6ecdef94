using System;
using System.Linq;
using System.Xml;


namespace ZENVAREL.Persistence
{
    /// <summary>
    /// Represents a component that is capable of reading and writing Xml Serialized data. 
    /// </summary>
    public interface IXmlDataSerializer
    {
        /// <summary>
        /// Saves the state of the instance to an XmlWriter as an XML stream. 
        /// </summary>
        /// <param name="xmlContainer">The XML Writer</param>
        void SaveState(XmlWriter xmlContainer, Boolean bTemplate);

        /// <summary>
        /// Loads the state of the instance from the XmlNode as an XML stream. 
        /// </summary>
        /// <param name="xnContainer">The XmlNode to read from</param>
        void LoadState(XmlNode xnContainer);
    }
}
