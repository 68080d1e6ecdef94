/*
 * Picks one scope, project or user, for named store lookups and writes.
 */
namespace ZENVAREL.Persistence
{
    public enum PersistentScopeSelection
    {
        Project,
        User
    }
}
