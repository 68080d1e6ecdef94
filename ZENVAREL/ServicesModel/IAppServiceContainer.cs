/*
 * Service provider that also accepts instances registered under a generic type.
 */
using System;

namespace ZENVAREL.ServicesModel
{
    public interface IAppServiceContainer : System.IServiceProvider 
    {
        void RegisterService<T>(T instance);
    }

}
