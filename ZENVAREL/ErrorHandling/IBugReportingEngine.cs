/*
 * Contract for sending an error report. The send can be cancelled and exposes a busy flag.
 * Progress and completion are raised through System.Net upload events.
 */
using System;
using System.Net;


namespace ZENVAREL.ErrorHandling
{
    public interface IBugReportingEngine : IDisposable
    {
        void Begin(ErrorReportDetails Report);
        void Cancel();
        Boolean IsBusy { get;}
        event UploadDataCompletedEventHandler UploadCompleted;
        event UploadProgressChangedEventHandler ProgressChanged;

    }
}
