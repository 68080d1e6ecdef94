/*
 * Contract for reading a persisted store. It gives an instance id and the default document, both
 * as an XDocument and as an XmlDocument. It also gives project and user settings readers, and
 * looks up named icons, images and XML documents in the project or the user scope.
 */
using System.Drawing;

namespace ZENVAREL.Persistence
{
    /// <summary>
    /// Represents a reader for a store of pesisted data,
    /// </summary>
    public interface IStoreReader
    {
        string InstanceId { get; }
        System.Xml.Linq.XDocument DefaultAsXDocument { get; }
        System.Xml.XmlDocument DefaultAsXmlDocument { get; }
        IItemSettingsReader ProjectSettings { get; }
        IItemSettingsReader UserSettings { get; }
        Icon FindIcon(string strName, PersistentScopeSelection Scope);
        Image FindImage(string strName, PersistentScopeSelection Scope);
        System.Xml.XmlDocument FindXmlDocument( string strName, PersistentScopeSelection Scope);
    }
}
