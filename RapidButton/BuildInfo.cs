/*
 * Holds the build timestamp as a DateTime made from ticks.
 */
using System;

namespace RapidButton
{
	static class BuildInfo
	{
		public static DateTime BuildTime = new DateTime(637155361608481563);
	}
}
