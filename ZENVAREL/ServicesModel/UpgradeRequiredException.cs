/*
 * Exception with a fixed message asking the user to update to the latest version.
 */
using System;

namespace ZENVAREL.ServicesModel
{
    public class UpgradeRequiredException : System.ApplicationException
    {
        public UpgradeRequiredException() : base("Incompatible version. Please update to the latest version")
        {
        }
    }
}
