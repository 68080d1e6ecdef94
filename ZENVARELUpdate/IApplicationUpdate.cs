using System;

namespace ZENVAREL.Update
{
    /// <summary>
    /// Implemented by the application that is updated. The update manager installs a
    /// downloaded update when the application closes.
    /// </summary>
    public interface IApplicationUpdate
    {
        /// <summary>
        /// Ask the application to close, so the update can be installed.
        /// </summary>
        /// <returns>True if the close request was issued.</returns>
        bool ExitApplication();

        /// <summary>
        /// Raised when the application is closing.
        /// </summary>
        event EventHandler ApplicationClosing;
    }
}
