/*
 * Stores MissionData records as one XML file each in the folder given at construction, naming each
 * file from the record's Id plus .mdx. Every public method first recreates that folder if it is
 * missing, so no setup call is needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ButtonInterface;
using NLog;

namespace RapidButton
{
  public class MissionDataCache
  {
    private readonly String m_strCacheFolder;

    public MissionDataCache(string strCacheFolderPath)
    {
      // Empty paths throw as well as null ones.
      if(String.IsNullOrEmpty(strCacheFolderPath)) {
        throw new ArgumentNullException(nameof(strCacheFolderPath));
      }
      m_strCacheFolder = strCacheFolderPath;
    }

    public void Save(MissionData NewData)
    {
      EnsureCacheDirectoryExists();
      string strFilePath = CreatePath(NewData);
      XmlWriterSettings Settings = new XmlWriterSettings {
        Indent = true,
      };
      // XmlWriter.Create replaces any existing file, so saving a record twice under the same Id
      // keeps only the latest one.
      using(XmlWriter writer = XmlWriter.Create(strFilePath, Settings)) {
        writer.WriteStartDocument(true);
        writer.WriteStartElement("mission-data");
        NewData.Save(writer);
        writer.WriteEndElement();
        writer.WriteEndDocument();
      }
    }
    
    public List<MissionData> Load()
    {
      var results = new List<MissionData>();

      EnsureCacheDirectoryExists();

      // Files that fail XML parsing or MissionData construction are logged and skipped, and any
      // other exception ends the load.
      foreach (String strPath in Directory.EnumerateFiles(m_strCacheFolder, "*.mdx")) {
        try {
          XmlDocument Doc = new XmlDocument();
          Doc.Load(strPath);
          results.Add(new MissionData(Doc.DocumentElement));
        }
        catch (MissionDataLoadException ex) {
          LogManager.GetCurrentClassLogger().Error(ex, "Error loading from " + strPath);
        }
        catch (XmlException ex) {
          LogManager.GetCurrentClassLogger().Error(ex, "Error loading from " + strPath);
        }
      }
      return results;
    }

    public void Clear(MissionData Item)
    {
      EnsureCacheDirectoryExists();

      string strPath = CreatePath(Item);
      if(File.Exists(strPath)) {
        File.Delete(strPath);
      }
    }

    public void ClearAll()
    {
      EnsureCacheDirectoryExists();

      foreach(String strFile in Directory.EnumerateFiles(m_strCacheFolder, "*.mdx")) {
        File.Delete(strFile);
      }
    }

    private void EnsureCacheDirectoryExists()
    {
      Directory.CreateDirectory(m_strCacheFolder);
    }

    /// <summary>
    /// An Id whose string form is 17 gives 17.mdx inside the cache folder, the same name that both
    /// Save and Clear use.
    /// </summary>
    private string CreatePath(MissionData Item)
    {
      return Path.Combine(m_strCacheFolder, Item.Id.ToString() + ".mdx");
    }
  }
}
