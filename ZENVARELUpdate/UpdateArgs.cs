using System;

namespace ZENVAREL.Update
{
    /// <summary>
    /// Installed version and the version of the update.
    /// </summary>
    public class UpdateArgs : EventArgs
    {
        public UpdateArgs(Version CurrentVersion, Version NewVersion)
        {
            this.CurrentVersion = CurrentVersion;
            this.NewVersion = NewVersion;
        }

        /// <summary>
        /// Version that is installed.
        /// </summary>
        public Version CurrentVersion { get; }

        /// <summary>
        /// Version of the update.
        /// </summary>
        public Version NewVersion { get; }
    }
}
