/*
 * Holds the filter flags read from one device element: the calibration expiry with its force flag,
 * the set-aside and discard markers, and whether any element was supplied. All values are parsed
 * once in the constructor and exposed read-only.
 */
using System;
using System.Xml;

namespace ButtonInterface.DeviceDatabase
{
	public class DeviceRecord
	{
		private string m_strDeviceId;
		/// <summary>
		/// MaxValue stands for no expiry when the element or the whole node is absent.
		/// </summary>
		private DateTime m_CalibrationExpires = DateTime.MaxValue;
		private bool m_bForceExpiredCalibration = false;
		private bool m_bSetAside;
		private bool m_bDiscard;
		private bool m_bKnownDevice;

		/// <summary>
		/// Requires a non-empty id, else throws ArgumentNullException. Child elements are queried
		/// by name with no namespace manager. A null node gives an unknown device with every flag
		/// false.
		/// </summary>
		public DeviceRecord(string strDeviceId, XmlNode xnData = null)
		{
			if (string.IsNullOrEmpty(strDeviceId))
			{
				throw new ArgumentNullException("strDeviceId");
			}

			m_strDeviceId = strDeviceId;
			m_bKnownDevice = (xnData != null);

			if (xnData != null)
			{
				XmlNode xnTmp = xnData.SelectSingleNode("calibration-expires");

				if (xnTmp != null)
				{
					m_CalibrationExpires = XmlConvert.ToDateTime(xnTmp.InnerText, XmlDateTimeSerializationMode.Local);
					var xnForce = xnTmp.Attributes.GetNamedItem("force");
					// True only when the force attribute text is "y" in any case; a missing
					// attribute leaves it false.
					m_bForceExpiredCalibration = xnForce != null && string.Equals(xnForce.InnerText, "y", StringComparison.OrdinalIgnoreCase);
				}

				// These markers count only when the element text is exactly "y".
				m_bSetAside = (xnData.SelectSingleNode("set-aside[text() = 'y']") != null);
				m_bDiscard = (xnData.SelectSingleNode("discard[text() = 'y']") != null);

			}
		}

		public DateTime CalibrationExpires
		{
			get
			{
				return m_CalibrationExpires;
			}
		}

		public bool ForceExpiredCalibration
		{
			get
			{
				return m_bForceExpiredCalibration;
			}
		}

		public bool SetAside
		{
			get
			{
				return m_bSetAside;
			}
		}

		public bool Discard
		{
			get
			{
				return m_bDiscard;
			}
		}

		public bool KnownDevice
		{
			get
			{
				return m_bKnownDevice;
			}
		}
	}
}
