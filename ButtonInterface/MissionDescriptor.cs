/*
 * Key/value store of mission details that is kept in the device's user memory and in saved XML.
 * ToRaw packs the pairs as a header, key=value; entries and a zero terminator, and the byte-array
 * constructor parses that layout back. The XmlNode constructor and Save use descriptor elements
 * instead. Device code writes ToRaw only when WriteMissionInfo is set, then reads the memory back
 * and compares the two descriptors with DataEqual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace ButtonInterface
{
	public class MissionDescriptor
	{
		private Dictionary<string, string> m_Values;
		/// <summary>
		/// Key under which Tag is stored.
		/// </summary>
		private const string c_strTag = "t";
		/// <summary>
		/// Size of the four-byte header that ValidHeader checks and the parser skips.
		/// </summary>
		private const int c_nHeaderLength = 4;

		public MissionDescriptor(bool bWriteMissionInfo)
		{
			m_Values = new Dictionary<string, string>();
			WriteMissionInfo = bWriteMissionInfo;
		}

		public MissionDescriptor(string strTag) : this(true)
		{
			m_Values[c_strTag] = strTag;
		}

		public MissionDescriptor(byte[] abyRawMemoryData) : this(true)
		{


			// Data without the header leaves the descriptor empty. The loop counts the bytes after
			// the header up to the first zero or the array end; for the header followed by "t=A;"
			// and a zero, the count is 4.
			if (ValidHeader(abyRawMemoryData))
				{
					int nEndOfString = 0;
					for (; (nEndOfString + c_nHeaderLength) < abyRawMemoryData.Length; nEndOfString++)
					{
						if (abyRawMemoryData[c_nHeaderLength + nEndOfString] == 0)
							break;
				}

					byte[] abyStringData
						= abyRawMemoryData.Skip(c_nHeaderLength).Take(nEndOfString).ToArray();

					// Splitting "t=A;" on ';' gives "t=A" and an empty string. Only pieces that
					// split on '=' into exactly two parts are kept, so the empty piece is dropped,
					// and a later duplicate key overwrites an earlier one.
					string[] aKeyValuePairs = System.Text.Encoding.UTF8.GetString(abyStringData).Split(';');
					foreach (string strPair in aKeyValuePairs)
					{
						string[] aKeyValue = strPair.Split('=');
						if (aKeyValue.Length == 2)
						{
							m_Values[aKeyValue[0]] = aKeyValue[1];
						}
					}
				}


			
		}

		public MissionDescriptor(XmlNode xnData)
		{
			// This constructor doesn't chain to this(true), so WriteMissionInfo stays false.
			m_Values = new Dictionary<string, string>();
			foreach (XmlNode xnDescriptor in xnData.SelectNodes("descriptor"))
			{
				// Each descriptor element needs a key attribute; a later element with the same key
				// replaces the earlier value.
				string strKey = xnDescriptor.Attributes["key"].Value;
				string strData = xnDescriptor.InnerText;
				m_Values[strKey] = strData;
			}
		}

		internal void Save(XmlWriter xwOut)
		{
			foreach (string strKey in m_Values.Keys)
			{
				string strData = m_Values[strKey];
				xwOut.WriteStartElement("descriptor");
				xwOut.WriteAttributeString("key", strKey);
				// The value is written as CDATA, and the XmlNode constructor reads it back through
				// InnerText.
				xwOut.WriteCData(strData);
				xwOut.WriteEndElement();
			}
		}
		public static bool ValidHeader(byte[] aData)
		{
			if (aData.Length < c_nHeaderLength)
				return false;

			return aData[0] == (byte)'n' && aData[1] == (byte)'8' && aData[2] == (byte)'i' && aData[3] == (byte)':';
		}
		public byte[] ToRaw()
		{
			// An empty descriptor becomes a single zero byte, which the byte-array constructor
			// reads as no data because the header is absent.
			if (m_Values.Count == 0)
				return new byte[1] {0};

			StringBuilder sb = new StringBuilder();
			sb.Append("n8i:");
			foreach (string Key in m_Values.Keys)
			{
				// Keys and values must not contain ';' or '=' if they are to parse back as the
				// same pairs.
				sb.AppendFormat("{0}={1};", Key, m_Values[Key]);
			}
			// Terminator
			sb.Append((char)0);
			return Encoding.UTF8.GetBytes(sb.ToString());
		}

		#region Properties
		public bool WriteMissionInfo { get; }

		public bool HasTag { get { return m_Values.ContainsKey(c_strTag); } }
		public string Tag
		{
			get
			{
				if (!HasTag)
					return string.Empty;
				return m_Values[c_strTag];
			}
		}

		#endregion

		public override string ToString()
		{
			return Tag;
		}
		 
		/// <summary>
		/// When this descriptor's WriteMissionInfo is false, any TestData matches. Otherwise each
		/// key here must exist in TestData with an ordinally equal value; extra keys in TestData
		/// are ignored.
		/// </summary>
		internal bool DataEqual(MissionDescriptor TestData)
		{
			if (WriteMissionInfo)
			{
				foreach (string key in m_Values.Keys)
				{
					if (!TestData.m_Values.ContainsKey(key))
						return false;
					if (!string.Equals(m_Values[key], TestData.m_Values[key], StringComparison.Ordinal))
						return false;
				}
			}
			return true;
		}
	}
}
