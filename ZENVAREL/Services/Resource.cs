/*
 * Interfaces through which callers read a trial's state and remaining uses, consume a use, or
 * start registration.
 */
using System.Windows.Forms;

namespace ZENVAREL.Services
{
    public interface IResourceCurator
    {
        IResourceInfo GetResourceInfo();
        int Consume();
        bool Register(IWin32Window Parent);
    }

    public interface IResourceInfo
    {
        TrialState State { get; }
        int Remaining { get; }
    }
}
