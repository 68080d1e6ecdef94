/*
 * Passes the OneWireException on to ButtonException with a fixed message.
 */
using OneWire.Exceptions;

namespace ButtonInterface
{
	public class NoButtonAdapterException : ButtonException
	{
		public NoButtonAdapterException(OneWireException ex)
			: base("No port or adapter present", ex)
		{
		}
	}
}
