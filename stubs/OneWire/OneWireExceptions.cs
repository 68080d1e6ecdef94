// Stand-in for the 1-Wire API's exception types (namespace OneWire.Exceptions). Only the
// constructors the stand-in itself needs are here.
using System;

namespace OneWire.Exceptions
{
    /// <summary>
    /// A failure of the 1-Wire adapter or driver, for example no adapter on the port.
    /// </summary>
    public class OneWireException : Exception
    {
        public OneWireException(string strMessage) : base(strMessage)
        {
        }

        public OneWireException(string strMessage, Exception exInner) : base(strMessage, exInner)
        {
        }
    }

    /// <summary>
    /// A failure while talking to a device on the bus, for example a button that has been removed.
    /// </summary>
    public class OneWireIOException : OneWireException
    {
        public OneWireIOException(string strMessage) : base(strMessage)
        {
        }

        public OneWireIOException(string strMessage, Exception exInner) : base(strMessage, exInner)
        {
        }
    }
}
