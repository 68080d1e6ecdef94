/*
 * Tracks one planned mission through its attempts: it counts tries, remembers the last failure
 * and, on success, keeps the configuration the device confirmed. Every mutable field is read and
 * written under m_oLock, so progress can be updated and polled from different threads. The state
 * starts as Unknown, MarkSuccessful moves it to Success and MissioningAttemptFailed moves it to
 * Error. ErrorMessage reports from that state.
 */
using System;

namespace ButtonInterface
{
	public class MissioningRecord
	{
		private readonly MissionConfiguration m_MissionPlan;
		/// <summary>
		/// Null until MarkSuccessful stores the configuration read back from the device.
		/// </summary>
		private MissionConfiguration m_ActualConfiguration;
		private int m_nAttempts;
		private const int m_nMaxAttempts = 3;
		private EState m_MissionState;
		private Exception m_exLastError;
		private readonly object m_oLock = new object();

		public MissioningRecord(MissionConfiguration di)
		{
			if (di == null)
				throw new ArgumentNullException("di");
			m_MissionPlan = di;
		}

		#region Properties
		public MissionConfiguration MissionConfigurationPlanned
		{
			get
			{
				return m_MissionPlan;
			}
		}

		public MissionConfiguration MissionConfigurationActual
		{
			get
			{
				lock (m_oLock)
				{
					return m_ActualConfiguration;
				}
			}
		}
		public void IncrementAttempt()
		{
			lock (m_oLock)
			{
				m_nAttempts++;
			}
		}
		public int Attempts
		{
			get
			{
				lock (m_oLock)
				{
					return m_nAttempts;
				}
			}
		}
		#endregion

		public bool IsMissioned
		{
			get
			{
				lock (m_oLock)
				{
					return (m_MissionState == EState.Success);
				}
			}
		}

		public void MarkSuccessful(MissionConfiguration ActualConfiguration)
		{
			lock (m_oLock)
			{
				m_MissionState = EState.Success;
				m_ActualConfiguration = ActualConfiguration;
			}
		}

		
		/// <summary>
		/// Counts the failure and returns whether another try is allowed. With the limit of 3, the
		/// first and second failures return true and the third returns false. Attempts added
		/// through IncrementAttempt count toward the same limit.
		/// </summary>
		public bool MissioningAttemptFailed(Exception ex)
		{
			lock (m_oLock)
			{
				m_exLastError = ex;
				m_nAttempts++;
				m_MissionState = EState.Error;
				return (m_nAttempts < m_nMaxAttempts);
			}
		}

		/// <summary>
		/// Null on success; in the Error state it is the stored exception's message when there is
		/// one.
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				lock (m_oLock)
				{
					switch (m_MissionState)
					{
						case EState.Unknown:
							return "Device not missioned";
						case EState.Success:
							return null;
						case EState.Error:
							if (m_exLastError != null)
								return m_exLastError.Message;
							return "Unknown error occured";

						case EState.Timeout:
							return "Couldn't mission device";
						default:
							return "Unknown";
					}
				}
			}
		}

		private enum EState { Unknown, Success, Error, Timeout }
	}
}
