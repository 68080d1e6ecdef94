/*
 * Exception that carries both the required and the actual Version next to its message, so handlers
 * can report or compare the two.
 */
using System;


namespace ZENVAREL.ServicesModel.Persistence
{
    /// <summary>
    /// Exception for incompatible document versions 
    /// </summary>
    public class IncompatibleVersionException : ApplicationException
    {
        public Version RequiredVersion { get; }
        public Version ActualVersion { get; }
        public IncompatibleVersionException(Version vRequired, Version vActual,
            string strMessage)
            : base(strMessage)
        {
            RequiredVersion = vRequired;
            ActualVersion = vActual;
        }
    }
}
