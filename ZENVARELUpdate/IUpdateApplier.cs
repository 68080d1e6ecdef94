using System;

namespace ZENVAREL.Update
{
    /// <summary>
    /// Installs a downloaded update.
    /// </summary>
    public interface IUpdateApplier
    {
        /// <summary>
        /// Install the update.
        /// </summary>
        /// <param name="strPathToUpdate">Path of the downloaded update</param>
        /// <param name="UpdateVersion">Version of the update</param>
        void ApplyUpdate(string strPathToUpdate, Version UpdateVersion);
    }
}
