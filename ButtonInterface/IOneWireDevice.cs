using System;
using System.Linq;

namespace ButtonInterface
{
    /// <summary>
    /// Operations shared by the bus devices: read the stored mission data and start or stop
    /// logging.
    /// </summary>
    interface IOneWireDevice
    {
		 string Name { get; }

		 /// <summary>
		 /// Read data for a device from its memory
		 /// </summary>
		 MissionData DownloadData(IProgress<Double> ProgressReport = null);


		 MissionConfiguration Start(MissionConfiguration cfg);

		 void Stop();
	}
}
