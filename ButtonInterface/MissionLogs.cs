/*
 * Collects the channel logs of one download: device classes Add each log, and readers count or
 * filter the logs by channel type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ButtonInterface
{
	public class MissionLogs
	{
		private readonly List<ChannelLog> m_Logs = new List<ChannelLog>();

		internal void Add(ChannelLog l)
		{
			m_Logs.Add(l);
		}

		public int CountLogs(ChannelType ct)
		{
			return m_Logs.Where(x => x.DataType == ct).Count();
		}

		public IEnumerable<ChannelLog> SelectChannels(ChannelType ct)
		{
			return m_Logs.Where(x => x.DataType == ct);
		}

		/// <summary>
		/// Returns the list itself as a read-only view, so it reflects later Adds.
		/// </summary>
		public IReadOnlyCollection<ChannelLog> Channels
		{ get { return m_Logs;  } }

	}
}
