/*
 * Write-side counterpart of the store reader. It hands out XmlWriters for the default entry and
 * for named entries. It replaces or removes named content in the project or user scope, and
 * exposes writable project and user settings.
 */
using System;
using System.Drawing;
using System.Xml;

namespace ZENVAREL.Persistence
{
    /// <summary>
    /// Responsible for writing persisted data to a store - typically a file system. 
    /// </summary>
    public interface IStoreWriter
    {
        Boolean SavingTemplate { get;}

        XmlWriter Default { get; }

        XmlWriter CreateWriter(string strName, PersistentScopeSelection Scope);
        void Replace(string strName, Icon ico, PersistentScopeSelection Scope);
        void Replace(string strName, Image img, PersistentScopeSelection Scope);
        void Replace(string strName, System.Xml.Linq.XDocument xd, PersistentScopeSelection Scope);
        void RemoveImage(string strName, PersistentScopeSelection Scope);
        IItemSettingsWriter ProjectSettings { get; }
        IItemSettingsWriter UserSettings { get; }
        /// <summary>
        /// These two flags tell callers whether the project and user configuration are to be
        /// written during this save.
        /// </summary>
        Boolean SaveProjectConfiguration { get; }
        Boolean SaveUserConfiguration { get; }
    }
}
