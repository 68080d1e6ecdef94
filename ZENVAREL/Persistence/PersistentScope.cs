/*
 * Flag set naming where data persists: project, user or template.
 */
using System;


namespace ZENVAREL.Persistence
{
    [Flags]
    public enum PersistentScope 
    {
        Project = 1,
        User = 2,
        Template = 4,
        /// <summary>
        /// Equals Project | User, that is 1 | 2.
        /// </summary>
        ProjectAndUser = 3
    }
}
