/*
 * A mutable bag of values describing one error report: install time, a numeric token, a contact
 * address, user comments, the exception, and a list of file paths to attach.
 */
using System;
using System.Collections.Specialized;

namespace ZENVAREL.ErrorHandling
{
    public class ErrorReportDetails
    {
        public DateTimeOffset Installed
        {
            get;
            set;
        }
        
        public long Token
        {
            get;
            set;
        }
        public string EmailAddress
        {
            get;
            set;
        }
        public string Comments
        {
            get;
            set;
        }
        public System.Exception Error
        {
            get;
            set;
        }
        public StringCollection FilesToSend
        {
            get;
        }

        public ErrorReportDetails(StringCollection Files = null)
        {
            // Stores the passed collection itself, so later changes the caller makes to it show up
            // here.
            FilesToSend = (Files ?? new StringCollection());
        }
    }
}
