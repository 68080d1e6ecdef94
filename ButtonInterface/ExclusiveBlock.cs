using System;
using NLog;
using OneWire.Adapter;

namespace ButtonInterface
{
	/// <summary>
	/// Holds the adapter exclusively from construction until Dispose, so other users of the adapter
	/// do not interleave with the block. The reason only goes to the trace log.
	/// </summary>
	internal sealed class ExclusiveBlock : IDisposable
	{
		private readonly DSPortAdapter m_PortAdapter;
		private readonly string m_strReason;

		public ExclusiveBlock(DSPortAdapter PortAdapter, string strReason = null)
		{
			PortAdapter.beginExclusive(true);
			m_PortAdapter = PortAdapter;
			m_strReason = strReason;
			LogManager.GetCurrentClassLogger().Trace("Adapter held for {0}", m_strReason);
		}

		public void Dispose()
		{
			m_PortAdapter.endExclusive();
			LogManager.GetCurrentClassLogger().Trace("Adapter released after {0}", m_strReason);
		}
	}
}
