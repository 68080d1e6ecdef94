/*
 * An immutable file path that records whether it is relative to a project folder, with conversion
 * between the two forms and XML persistence. Save writes "path" and "relative" child elements into
 * the writer's current element. The XmlNode constructor reads those two children back and uses
 * defaults when either is missing. ToXElement wraps the same two children in a "file-path"
 * element, and the XElement constructor requires both. GetAbsolutePath, CreateAbsolute and
 * CreateRelative resolve against a project folder passed in by the caller.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace ZENVAREL.Persistence
{
    public class FilePath
    {
        private readonly string m_strPath;
        private readonly bool m_bRelative;

        public FilePath()
        {
            m_strPath = string.Empty;
            m_bRelative = false;
        }

        public FilePath(FilePath Source)
        {
            m_strPath = Source.Path;
            m_bRelative = Source.m_bRelative;
        }

        public FilePath(string strPath, bool bRelative)
        {
            m_strPath = strPath;
            m_bRelative = bRelative;
        }

        public FilePath(XmlNode xnData)
        {
            if (xnData == null)
                throw new ArgumentNullException(nameof(xnData));

            var pathNode = xnData.SelectSingleNode(@"path/text()");

            // A missing path child yields an empty path, and a missing relative child below yields
            // false.
            m_strPath = pathNode == null ? string.Empty : pathNode.Value;

            var relativeNode = xnData.SelectSingleNode(@"relative/text()");

            // XmlConvert.ToBoolean accepts true, false, 1 and 0 and throws FormatException on
            // anything else.
            m_bRelative = relativeNode != null && XmlConvert.ToBoolean(relativeNode.Value);
        }

        public FilePath(XElement xeValue)
        {
            if (xeValue == null)
                throw new ArgumentNullException(nameof(xeValue));

            var xePath = xeValue.Element("path");
            
            if (xePath == null)
                throw new ArgumentNullException("path");
            XElement xeRelative = xeValue.Element("relative");
            
            if (xeRelative == null)
                throw new ArgumentNullException("relative");

            m_strPath = xePath.Value;
            m_bRelative = XmlConvert.ToBoolean(xeRelative.Value);
        }

        public bool Equals(FilePath Test)
        {
            if (Test == null)
                return false;

            if (m_bRelative != Test.m_bRelative)
                return false;

            // The comparison is ordinal and case-sensitive: C:\Data and c:\data compare unequal.
            return string.Equals(m_strPath, Test.m_strPath, System.StringComparison.Ordinal);
        }

        public void Save(XmlWriter xmlParent)
        {
            xmlParent.WriteElementString(@"path", this.m_strPath);
            xmlParent.WriteElementString(@"relative", XmlConvert.ToString(m_bRelative));
        }

        public XElement ToXElement()
        {
            return new XElement("file-path",
                new XElement("path", m_strPath),
                new XElement("relative", XmlConvert.ToString(m_bRelative))
                );
        }

        public string Path => m_strPath;
        public bool Relative => m_bRelative;

        public string GetAbsolutePath(string strProjectFolder)
        {
            if (m_bRelative)
            {
                if (string.IsNullOrEmpty(strProjectFolder))
                    throw new ArgumentNullException(nameof(strProjectFolder));

                // For folder C:\proj and path data\a.txt the result is C:\proj\data\a.txt.
                // Path.Combine returns m_strPath alone when that path is rooted.
                return System.IO.Path.Combine(strProjectFolder, m_strPath);
            }

            return m_strPath;
        }

        public string DisplayPath
        {
            get
            {
                if (Relative)
                {
                    // A relative path data\a.txt is shown as <project-path>\data\a.txt.
                    return string.Format(@"<project-path>\{0}", m_strPath);
                }

                return m_strPath;
            }
        }

        public bool Empty => string.IsNullOrEmpty(m_strPath);

        public FilePath CreateAbsolute(string strProjectFolder)
        {
            if (m_bRelative)
            {
                return new FilePath(GetAbsolutePath(strProjectFolder), false);
            }

            // Returns this same instance, which cannot change because both fields are readonly.
            return this;
        }

        public FilePath CreateRelative(string strProjectFolder)
        {
            if (m_bRelative)
            {
                return this;
            }

            return new FilePath(GetPathRelativeToProject(m_strPath, strProjectFolder), true);
        }

        private static string GetPathRelativeToProject(string strPath, string strProjectFolder)
        {
            // The trailing separator makes the folder a directory URI; without it, MakeRelativeUri
            // would treat the last folder name as a file and keep it in the result. Both strings
            // must be absolute paths, or new Uri throws UriFormatException. For C:\proj and
            // C:\proj\data\a.txt the relative URI is data/a.txt, which becomes data\a.txt on
            // Windows; a path outside the folder gains ../ segments.
            Uri folderUri = new Uri(strProjectFolder + System.IO.Path.DirectorySeparatorChar);
            Uri pathUri = new Uri(strPath);

            // Undoes URI escaping such as %20 and turns URI slashes back into the platform's separators.
            return Uri.UnescapeDataString(folderUri.MakeRelativeUri(pathUri).OriginalString).Replace('/', System.IO.Path.DirectorySeparatorChar);
        }

        public static FilePath CreateRelativePath(string strAbsolutePath, string strProjectFolder)
        {
            return new FilePath(GetPathRelativeToProject(strAbsolutePath, strProjectFolder), true);
        }

    }
}
