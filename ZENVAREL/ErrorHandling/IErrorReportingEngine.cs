/*
 * Contract for a component that takes an exception and reports it.
 */
using System;


namespace ZENVAREL.ErrorHandling
{
    public interface IErrorReportingEngine
    {
        void Report(System.Exception ex);

    }
}
