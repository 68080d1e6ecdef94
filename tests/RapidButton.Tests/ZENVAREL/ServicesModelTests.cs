/*
 * Covers service lookup in four parts. AppServices is a process-wide registry keyed by type.
 * ZENVARELServiceContainer holds instances or creator callbacks, defers to a parent container and
 * sites the components added to it. Site helper extensions run a callback only when the service is
 * found. PluginCatalog finds Plugin-marked public types in an assembly, creates them and installs
 * application services. AppServices keeps its entries for the whole run, so its tests use nested
 * types declared here.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using Xunit;
using ZENVAREL.ServicesModel;
using ZENVAREL.ServicesModel.Plugins;

namespace RapidButton.Tests.Zenvarel
{
    public class ServicesModelTests
    {
        // AppServices is process-wide and has no removal, so each test registers its own types.
        private interface IRegistered { }
        /// <summary>
        /// Private nested types cannot collide with registrations made by other tests.
        /// </summary>
        private class Registered : IRegistered { }
        private class Absent { }

        [Fact]
        public void AppServices_RegistersFindsAndRefusesADuplicate()
        {
            var svc = new Registered();
            // The generic argument, the interface, becomes the key.
            AppServices.Register<IRegistered>(svc);

            Assert.Same(svc, AppServices.GetService<IRegistered>());
            // The key is the registered type, not the object's own class.
            Assert.Null(AppServices.GetService<Registered>());

            IRegistered seen = null;
            // Optionally runs the callback with the service and reports whether the service was
            // found.
            Assert.True(AppServices.Optionally<IRegistered>(s => seen = s));
            Assert.Same(svc, seen);
            // The two-type overload returns the callback's result, or the given default when the
            // service is missing.
            Assert.Equal("found", AppServices.Optionally<IRegistered, string>("none", s => "found"));
            // Require runs the callback, which clears seen here, so a null value proves that it
            // ran.
            AppServices.Require<IRegistered>(s => seen = null);
            Assert.Null(seen);

            // A second registration under the same key throws and leaves the first registration in
            // place.
            Assert.Throws<ArgumentException>(() => AppServices.Register<IRegistered>(new Registered()));
            Assert.Same(svc, AppServices.GetService<IRegistered>());
        }

        [Fact]
        public void AppServices_MissingService_OptionallySkipsAndRequireThrows()
        {
            bool bCalled = false;

            Assert.False(AppServices.Optionally<Absent>(a => bCalled = true));
            Assert.Equal(7, AppServices.Optionally<Absent, int>(7, a => { bCalled = true; return 1; }));
            // For a missing service, Require throws InvalidOperationException, and none of the
            // three callbacks ever runs.
            Assert.Throws<InvalidOperationException>(() => AppServices.Require<Absent>(a => bCalled = true));
            Assert.False(bCalled);
        }

        [Fact]
        public void ServiceContainer_InstancesCreatorsParentAndSitedComponents()
        {
            var parent = new ServiceContainer();
            // The parent is a plain ServiceContainer that holds a Uri, which the child container
            // lacks.
            parent.AddService(typeof(Uri), new Uri("http://127.0.0.1/"));

            using (var sc = new ZENVARELServiceContainer(parent))
            {
                sc.AddService(typeof(IFormatProvider), System.Globalization.CultureInfo.InvariantCulture);
                int nCreated = 0;
                // The creator runs only on the first request and its result is kept, so nCreated
                // stays 0 until the first request, and two requests return one object and leave
                // the count at 1.
                sc.AddService(typeof(Random), (c, t) => { ++nCreated; return new Random(1); });

                Assert.Same(System.Globalization.CultureInfo.InvariantCulture, sc.GetService<IFormatProvider>());
                Assert.Equal(0, nCreated);
                Assert.Same(sc.GetService<Random>(), sc.GetService<Random>());
                Assert.Equal(1, nCreated);
                // The child has no Uri of its own, so this one comes from the parent.
                Assert.Equal("http://127.0.0.1/", sc.GetService<Uri>().ToString());
                // The container answers IServiceProvider with itself.
                Assert.Same(sc, sc.GetService<IServiceProvider>());

                // A component added to the container reaches its services through its site.
                var comp = new Component();
                sc.Add(comp, "comp1");
                // The component's GetService goes through the site that Add gave it; a component
                // that was never added has no site, as the next test shows.
                Assert.Same(System.Globalization.CultureInfo.InvariantCulture, comp.GetService<IFormatProvider>());
                Assert.Same(sc, comp.GetService<IContainer>());

                // With false, only this container's entry is removed, and because the parent has
                // none, the lookup now gives null.
                sc.RemoveService(typeof(IFormatProvider), false);
                Assert.Null(sc.GetService<IFormatProvider>());

                // An instance that is not of the service type is refused with
                // ArgumentOutOfRangeException; the cast to object on the next call picks the
                // instance overload, not the creator one, so null is refused with
                // ArgumentNullException.
                Assert.Throws<ArgumentOutOfRangeException>(() => sc.AddService(typeof(Uri), "not a uri"));
                Assert.Throws<ArgumentNullException>(() => sc.AddService(typeof(Uri), (object)null));
            }
        }

        [Fact]
        public void ServiceExtensions_SiteHelpersRunOnlyWithTheService()
        {
            using (var sc = new ZENVARELServiceContainer())
            {
                sc.AddService(typeof(IFormatProvider), System.Globalization.CultureInfo.InvariantCulture);
                var comp = new Component();
                sc.Add(comp, "comp1");
                // The site was set by Add; the helpers below are called on it directly.
                ISite site = comp.Site;

                IFormatProvider got = null;
                Assert.True(site.Optionally<IFormatProvider>(p => got = p));
                Assert.NotNull(got);
                Assert.False(site.Optionally<ICloneable>(p => throw new Exception("must not run")));
                // Expect neither throws nor calls the callback when the service is missing, unlike
                // Require.
                site.Expect<ICloneable>(p => throw new Exception("must not run"));
                Assert.Throws<InvalidOperationException>(() => site.Require<ICloneable>(p => { }));
                // A null site counts as missing for Optionally, but Require throws
                // ArgumentNullException for it.
                Assert.False(((ISite)null).Optionally<IFormatProvider>(p => throw new Exception("must not run")));
                Assert.Throws<ArgumentNullException>(() => ((ISite)null).Require<IFormatProvider>(p => { }));

                // A component that is not in a container has no site.
                Assert.Throws<ArgumentNullException>(() => new Component().GetService<IFormatProvider>());
            }
        }

        [Fact]
        public void PluginCatalog_FindsCreatesSelectsInstallsAndEnables()
        {
            var catalog = new PluginCatalog();
            catalog.Search(typeof(TestServiceInstaller).Assembly);
            // The list is a snapshot taken before the second search of the same assembly.
            var Found = catalog.Plugins.ToList();
            // A second search of the same assembly finds nothing new.
            catalog.Search(typeof(TestServiceInstaller).Assembly);
            // Equal compares item by item, so the second search left the same entries in the same
            // order.
            Assert.Equal(Found, catalog.Plugins);

            // Every plugin is created when found; a class gives one item per attribute, also when
            // it inherits them.
            Assert.All(catalog.Plugins, p => Assert.NotNull(p.Instance));
            Assert.Equal(new[] { "test.multi.a", "test.multi.b" },
                catalog.Plugins.Where(p => p.Implementation == typeof(TestDerivedPlugin)).Select(p => p.Attribute.Id).OrderBy(s => s));
            // Both TestServiceInstaller and TestFailingInstaller implement IAppServiceInstaller.
            Assert.Equal(2, catalog.SelectPlugins<IAppServiceInstaller>().Count());
            // Only TestServiceInstaller also implements ITestGreeter, and its created instance is
            // returned.
            Assert.Equal("installed", catalog.SelectPlugins<ITestGreeter>().Single().Greet());

            // The failing installer does not keep the other from installing its service.
            var sc = new TestServiceContainer();
            // Failures are collected and thrown together as one AggregateException; it holds a
            // single inner exception, the failing installer's.
            var ex = Assert.Throws<AggregateException>(() => catalog.InstallApplicationServices(sc));
            Assert.Equal("installer failed", ex.InnerExceptions.Single().Message);
            // The working installer still registered its greeter in the TestServiceContainer.
            Assert.Equal("installed", ((ITestGreeter)sc.GetService(typeof(ITestGreeter))).Greet());

            // Disabling by id affects every entry with that id, those of TestMultiPlugin and of
            // TestDerivedPlugin alike.
            catalog.EnablePlugins("test.multi.a", false);
            Assert.All(catalog.Plugins.Where(p => p.Attribute.Id == "test.multi.a"), p => Assert.False(p.Attribute.Enabled));
            Assert.All(catalog.Plugins.Where(p => p.Attribute.Id != "test.multi.a"), p => Assert.True(p.Attribute.Enabled));
        }

        [Fact]
        public void PluginCatalog_RequiringTheAssemblyAttributeSkipsAnUnmarkedAssembly()
        {
            // The test assembly has no assembly-level marker, so with this flag set the search
            // adds nothing.
            var catalog = new PluginCatalog { RequireAssemblyAttribute = true };
            catalog.Search(typeof(TestServiceInstaller).Assembly);

            Assert.Empty(catalog.Plugins);
        }
    }
}
