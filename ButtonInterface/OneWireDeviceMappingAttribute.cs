/*
 * Marks a device class with the container type it drives, as OneWireDevice21 is marked with
 * OneWireContainer21.
 */
using System;

namespace ButtonInterface
{
	public class OneWireDeviceMappingAttribute : Attribute
	{
		public OneWireDeviceMappingAttribute(Type ct)
		{
			ContainerType = ct;
		}

		public Type ContainerType { get; set; }
	}
}
