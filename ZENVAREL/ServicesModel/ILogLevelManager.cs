/*
 * Contract for asking whether logging is enabled, optionally for a named scope.
 */
namespace ZENVAREL.ServicesModel
{
    public interface ILogLevelManager
    {
        bool IsEnabled(string strScope = null);

    }
}
