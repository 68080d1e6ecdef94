using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZENVAREL.Factory;
using ZENVAREL.ServicesModel;
using ZENVAREL.ServicesModel.Plugins;

namespace RapidButton.Tests.Zenvarel
{
    // Types that the plugin catalog and the implementation search engine discover in this
    // assembly. They must be public, as both only look at exported types.

    public interface ITestGreeter
    {
        string Greet();
    }

    /// <summary>Installs one service, under the id "test.installer".</summary>
    [Plugin("test.installer", Name = "Installer")]
    public class TestServiceInstaller : IAppServiceInstaller, ITestGreeter
    {
        public void InstallApplicationService(IAppServiceContainer Container)
        {
            Container.RegisterService<ITestGreeter>(this);
        }

        public string Greet() => "installed";
    }

    /// <summary>Fails to install, to show that the other installers still run.</summary>
    [Plugin("test.failing")]
    public class TestFailingInstaller : IAppServiceInstaller
    {
        public void InstallApplicationService(IAppServiceContainer Container)
        {
            throw new InvalidOperationException("installer failed");
        }
    }

    /// <summary>Two plugin entries on one class; the derived class inherits both.</summary>
    [Plugin("test.multi.a"), Plugin("test.multi.b")]
    public class TestMultiPlugin
    {
    }

    public class TestDerivedPlugin : TestMultiPlugin
    {
    }

    /// <summary>A plain container for InstallApplicationServices.</summary>
    public class TestServiceContainer : IAppServiceContainer
    {
        public readonly Dictionary<Type, object> Services = new Dictionary<Type, object>();

        public void RegisterService<T>(T instance) => Services.Add(typeof(T), instance);

        public object GetService(Type serviceType) => Services.TryGetValue(serviceType, out var o) ? o : null;
    }

    public interface ITestShape
    {
        string Name { get; }
    }

    [CreationId("circle")]
    public class TestCircle : ITestShape
    {
        public string Name => "circle";
    }

    [CreationId("square")]
    public class TestSquare : ITestShape
    {
        public TestSquare(int nSide) { Name = "square" + nSide; }

        public string Name { get; }
    }

    /// <summary>Implements the interface but has no creation id, so it is not found.</summary>
    public class TestTriangle : ITestShape
    {
        public string Name => "triangle";
    }

    public enum TestColour
    {
        Red,
        Green,
    }

    [DisplayName("Friendly name")]
    public class TestNamedComponent : Component
    {
    }
}
