/*
 * Decides whether a sensor, identified by a 64-bit address, may be used for calibration or voyage
 * work or be downloaded, using a schema-validated XML device database. Update loads that database
 * synchronously from a path. BeginUpdate first loads a local cache, then starts a thread that
 * fetches a remote copy, saves it to the cache and swaps it in. SetData installs each document
 * with its namespace manager under a shared lock and then rereads the unknown-device policy.
 * FilterDevice looks the device up under that lock, works on a cloned node, and shows message
 * boxes on the host form when it refuses a device or asks the user.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

using NLog;

namespace ButtonInterface.DeviceDatabase
{
	public class DeviceFilterManager
	{
		/// <summary>
		/// Policy for devices absent from the database; Prompt lets the user decide per device for
		/// voyage use.
		/// </summary>
		public enum EAllowUnknownDevices {Yes, No, Prompt }

		/// <summary>
		/// The operation being checked. For Calibration and Voyage the lowercased name is matched
		/// against discard and set-aside text, while both download operations are matched as
		/// "download".
		/// </summary>
		public enum EFilter {Calibration, Voyage, DownloadVoyage, DownloadCalibration}

		/// <summary>
		/// Stays Yes until a loaded database says otherwise, and goes back to Yes whenever the data
		/// is cleared to null.
		/// </summary>
		public EAllowUnknownDevices AllowUnknownDevices { get; private set; } = EAllowUnknownDevices.Yes;

		/// <summary>
		/// Owner window for every message box that FilterDevice shows.
		/// </summary>
		private readonly Form m_frmHost;

		public DeviceFilterManager(Form frmHost)
		{
			m_frmHost = frmHost;
		}

		/// <summary>
		/// Accepts a file path or URI; if loading or validation fails, the data already loaded
		/// stays in place.
		/// </summary>
		public void Update(string strDatabasePath)
		{
			XmlDocument xdFetched = FetchDatabase(strDatabasePath);

			if (xdFetched != null)
			{
				SetData(xdFetched);
			}
		}

		/// <summary>
		/// Guards m_Data and m_NamespaceManager, which are shared by the updater thread and callers
		/// of FilterDevice.
		/// </summary>
		private object m_oLock = new object();

		/// <summary>
		/// Swaps in a new document, or clears it when given null, together with a namespace manager
		/// that binds the "ct" prefix used by every XPath query here.
		/// </summary>
		private void SetData(XmlDocument xdData)
		{
			lock(m_oLock)
			{
				m_Data = xdData;
				
				if (m_Data != null)
				{
					m_NamespaceManager = new XmlNamespaceManager(m_Data.NameTable);
					m_NamespaceManager.AddNamespace("ct", "http://cTemp.TorviTor.com/data/DeviceDB.xsd");
				}
			}

			// Runs after the lock is released; UpdateAllowUnknowns takes the lock itself and reads
			// the document just set.
			UpdateAllowUnknowns();
		}

		public void BeginUpdate(string strDatabaseUri, string strCacheFolderPath)
		{
			if (string.IsNullOrEmpty(strCacheFolderPath))
			{
				throw new ArgumentNullException("strCacheFolderPath");
			}

			string strLocalCache = Path.Combine(strCacheFolderPath, "DeviceDB.xml");

			// The cache is read synchronously so filtering has data at once, but it is applied
			// only when nothing is loaded yet, so it never replaces data a fetch already set. If
			// the cached file fails to load, SetData gets null, which leaves no data and the
			// policy at Yes.
			if (File.Exists(strLocalCache))
			{
				XmlDocument xdFetched = FetchDatabase(strLocalCache);

				lock(m_oLock)
				{
					if (m_Data == null)
					{
						SetData(xdFetched);
					}
				}
			}

			// Without a URI only the cache is used; the fetch runs on its own thread so network
			// access does not block the caller.
			if (!string.IsNullOrEmpty(strDatabaseUri))
			{
				Thread tUpdater = new Thread(() =>
				{
					FetchDatabaseAsynchronously(strDatabaseUri, strLocalCache);
				});

				tUpdater.Start();
			}
		}

		/// <summary>
		/// The setting text "n" gives No and "prompt" gives Prompt, both case-insensitive; any
		/// other text gives Yes. If the element is missing, the current value is kept.
		/// </summary>
		private void UpdateAllowUnknowns()
		{
			lock(m_oLock)
			{
				if (m_Data == null)
				{
					AllowUnknownDevices = EAllowUnknownDevices.Yes;
				}
				else
				{
					XmlNode xnAllowIfMissing = m_Data.SelectSingleNode("//ct:c-temp-device-data/ct:settings/ct:allow-unknown-devices-to-be-used/text()", m_NamespaceManager);

					if (xnAllowIfMissing != null)
					{
						if (string.Equals(xnAllowIfMissing.Value, "n", StringComparison.OrdinalIgnoreCase))
						{
							AllowUnknownDevices = EAllowUnknownDevices.No;
						}
						else if (string.Equals(xnAllowIfMissing.Value, "prompt", StringComparison.OrdinalIgnoreCase))
						{
							AllowUnknownDevices = EAllowUnknownDevices.Prompt;
						}
						else
						{
							AllowUnknownDevices = EAllowUnknownDevices.Yes;
						}
					}
				}
			}
		}

		public bool FilterDevice(long lAddress, EFilter Operation)
		{
			XmlNode xnSensorData;
			XmlNamespaceManager nsmgr;

			lock (m_oLock)
			{
				// With no database loaded, every device is allowed and no message is shown.
				if (m_Data == null)
				{
					return true;
				}

				// The manager reference is captured here because a concurrent SetData can replace
				// the field once the lock is released.
				nsmgr = m_NamespaceManager;

				// The address becomes 16 uppercase hex digits, e.g. 0x1A gives "000000000000001A",
				// and this must equal the device element's id attribute exactly.
				string strAddress = lAddress.ToString("X16");
				string strPath = string.Format("//ct:c-temp-device-data/ct:devices/ct:device[@id='{0:X16}']", strAddress);
				xnSensorData = m_Data.SelectSingleNode(strPath, nsmgr);

				// Make a copy so we don't need to keep the lock while processing the output
				if (xnSensorData != null)
				{
					xnSensorData = xnSensorData.Clone();
				}
			}
		
			if (xnSensorData == null)
			{
				if (Operation == EFilter.Calibration)
				{
					// No data for this device : so can't have been previously
					// downloaded and fine to start developing calibration
					return true;
				}

				if (Operation == EFilter.DownloadCalibration)
				{
					// We should always be able to download
					return true;
				}

				else if (Operation == EFilter.Voyage)
				{
					// No data for this device : so can't be expired, set aside, discarded
					// But allow/disallow based on preferences

					switch(AllowUnknownDevices)
					{
						// For voyage use of an unknown device, Yes allows it silently, No refuses
						// it with an error box, and Prompt returns the user's Yes/No answer.
						case EAllowUnknownDevices.Yes:
						return true;

						case EAllowUnknownDevices.No:
						Sounds.PlayAttention();
						MessageBox.Show(m_frmHost, "This sensor has not been seen before. Please save it for calibration", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;

						case EAllowUnknownDevices.Prompt:
						Sounds.PlayAttention();
						return MessageBox.Show(m_frmHost, "This sensor has not been seen before and should be calibrated before use. Would you like to use it anyway?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes;

						default:
						return true;
					}
				}
				else if (Operation == EFilter.DownloadVoyage)
				{
					// Should have started developing calibration so should have a downloadable device - so treat this as unknown
					if (AllowUnknownDevices == EAllowUnknownDevices.Yes)
					{
						// Only Yes allows the download; Prompt is handled like No and no question
						// is asked.
						return true;
					}
					else
					{
						Sounds.PlayAttention();
						MessageBox.Show(m_frmHost, "This sensor has not been seen before. Please set it aside for calibration", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
				else
				{
					// We didn't develop the calibration so don't disallow it being downloaded
					return true;
				}
			}

			// For a known device, strOp selects which discard or set-aside entries apply: Voyage
			// gives "voyage", and both download operations give "download".
			string strOp;
			if (Operation == EFilter.DownloadVoyage || Operation == EFilter.DownloadCalibration)
			{
				strOp = "download";
			}
			else
			{
				strOp = Operation.ToString().ToLowerInvariant();
			}

			// Discard is checked before set-aside, so a device flagged both ways gets only the
			// discard message. Both queries are relative to the cloned device node.
			if (xnSensorData.SelectSingleNode(string.Format("ct:discard[text() = '{0}']", strOp), nsmgr) != null)
			{
				Sounds.PlayAttention();
				MessageBox.Show(m_frmHost, "Please discard this sensor. It has been flagged as faulty", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			if (xnSensorData.SelectSingleNode(string.Format("ct:set-aside[text() = '{0}']", strOp), nsmgr) != null)
			{
				Sounds.PlayAttention();
				MessageBox.Show(m_frmHost, "Please set aside this sensor for further investigation", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// Calibration expiry applies only to voyage use and voyage download; the calibration
			// operations ignore it.
			if (Operation == EFilter.Voyage ||
				 Operation == EFilter.DownloadVoyage)
			{
				XmlNode xnDate = xnSensorData.SelectSingleNode("ct:calibration-expires", nsmgr);

				if (xnDate != null)
				{
					// The date is parsed as local time and compared with DateTime.Now; text that
					// does not parse makes XmlConvert throw FormatException out of this method.
					var dt = XmlConvert.ToDateTime(xnDate.InnerText, XmlDateTimeSerializationMode.Local);
					var xnForce = xnDate.Attributes.GetNamedItem("force");

					// An expired device is always refused for DownloadVoyage, and refused for
					// Voyage only when force is "y" in any case. Example: the expiry was
					// yesterday, the operation is Voyage and there is no force attribute, so the
					// user gets a Yes/No prompt.
					bool bInsistOnNotDownloading = Operation == EFilter.DownloadVoyage || (xnForce != null && string.Equals(xnForce.Value, "y", StringComparison.OrdinalIgnoreCase));

					if (dt < DateTime.Now)
					{
						Sounds.PlayAttention();

						if (bInsistOnNotDownloading)
						{
							MessageBox.Show(m_frmHost, "The calibration on this sensor has expired. Please set it aside for re-calibration", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						else
						{
							return MessageBox.Show(m_frmHost, "This sensor is due for recalibration. Do you want to use it anyway?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// The current database and its namespace manager; both are null until a load succeeds, and
		/// they are read and written only under m_oLock.
		/// </summary>
		XmlDocument m_Data;
		XmlNamespaceManager m_NamespaceManager;

		/// <summary>
		/// Runs on the updater thread. If saving to the cache fails for IO or access reasons, the
		/// failure is only logged and the fetched document is still applied. A failed fetch leaves
		/// the current data untouched.
		/// </summary>
		private void FetchDatabaseAsynchronously(string strDatabaseUri, string strLocalCache)
		{
			XmlDocument xdFetched = FetchDatabase(strDatabaseUri);

			if (xdFetched != null)
			{
				NLog.LogManager.GetCurrentClassLogger().Info("Retrieved filter database");
				try
				{
					xdFetched.Save(strLocalCache);
				}
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
				{
					NLog.LogManager.GetCurrentClassLogger().Error(e, string.Format("Saving database: {0} ", strLocalCache));
				}

				SetData(xdFetched);
			}
			else
			{
				NLog.LogManager.GetCurrentClassLogger().Info("Failed to retrieve filter database");
			}
		}

		/// <summary>
		/// Validates against the DeviceDB.xsd resource embedded in this assembly. Parse,
		/// file-not-found, network and schema-validation exceptions are logged and give null.
		/// </summary>
		private XmlDocument FetchDatabase(string strSource)
		{
			try
			{
				using (var xsdStrm = Assembly.GetAssembly(GetType()).GetManifestResourceStream("ButtonInterface.DeviceDatabase.DeviceDB.xsd"))
				{
					using (var xsdRdr = XmlReader.Create(xsdStrm))
					{
						XmlReaderSettings xrsSettings = new XmlReaderSettings();
						xrsSettings.Schemas.Add("http://cTemp.TorviTor.com/data/DeviceDB.xsd", xsdRdr);
						xrsSettings.ValidationType = ValidationType.Schema;

						using (var reader = XmlReader.Create(strSource, xrsSettings))
						{
							XmlDocument xdData = new XmlDocument();
							xdData.Load(reader);

							// Validates the loaded document a second time, through the handler
							// below.
							ValidationEventHandler veh = new ValidationEventHandler(ValidationEventHandler);
							xdData.Validate(veh);

							return xdData;
						}
					}
				}
			}
			catch (XmlException e)
			{
				NLog.LogManager.GetCurrentClassLogger().Error(e, string.Format("Fetching database: {0} ", strSource));
			}
			catch (FileNotFoundException e)
			{
				NLog.LogManager.GetCurrentClassLogger().Error(e, string.Format("Fetching database: {0} ", strSource));
			}
			catch (WebException e)
			{
				NLog.LogManager.GetCurrentClassLogger().Error(e, string.Format("Fetching database: {0} ", strSource));
			}
			catch (XmlSchemaValidationException e)
			{
				NLog.LogManager.GetCurrentClassLogger().Error(e, string.Format("Fetching database: {0} ", strSource));
			}

			return null;
		}

		void ValidationEventHandler(object sender, ValidationEventArgs e)
		{
			switch (e.Severity)
			{
			// Throwing ends Validate at the first error; warnings are only logged and validation
			// continues.
			case XmlSeverityType.Error:
				NLog.LogManager.GetCurrentClassLogger().Warn("Error in database: {0}", e.Message);
				throw new ApplicationException(string.Format("Error in device database: {0}", e.Message));
		
			case XmlSeverityType.Warning:
				NLog.LogManager.GetCurrentClassLogger().Warn("Warning in database: {0}", e.Message);
				break;
			}
		}
	}
}
