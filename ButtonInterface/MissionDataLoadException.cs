/*
 * Exception for mission XML that cannot be loaded; MissionData throws it for missing required
 * elements and wraps FormatException in it. The protected constructor supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace ButtonInterface
{
    [Serializable]
    public class MissionDataLoadException : Exception
    {
        public MissionDataLoadException()
        {
        }

        public MissionDataLoadException(string message) : base(message)
        {
        }

        public MissionDataLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected MissionDataLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
