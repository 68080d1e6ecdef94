/*
 * Exercises the factory layer in three parts. The first is a search engine that scans an assembly,
 * or a list of files, for public ITestShape types marked with CreationIdAttribute, and wraps each
 * type in an item that can create instances of it. The second is the CreationId value and the
 * lookup of its attribute. The third is the name service, which picks free numbered names and
 * checks identifiers. Each test builds its own objects, so the tests share no state.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Xunit;
using ZENVAREL.Factory;
using ZENVAREL.ServicesModel.Factory;

namespace RapidButton.Tests.Zenvarel
{
    public class FactoryTests
    {
        [Fact]
        public void SearchEngine_FindsMarkedImplementationsAndCreatesThem()
        {
            // The default engine keeps TestSquare even though it has no parameterless constructor,
            // while the unmarked TestTriangle never appears.
            var engine = new ImplementationSearchEngine<ITestShape, CreationIdAttribute>();
            var found = engine.Search(typeof(TestCircle).Assembly);

            // Sorting by type name makes the check independent of the order in which the engine
            // reports the types.
            Assert.Equal(new[] { typeof(TestCircle), typeof(TestSquare) }, found.Select(i => i.Implementer).OrderBy(t => t.Name));

            var circle = found.Single(i => i.Attributes.Id.Equals("circle"));
            ITestShape shape = circle.CreateInstance();
            Assert.Equal("circle", shape.Name);
            // From reads the id back from the attribute on the object's type, so casting it to
            // string gives "circle".
            Assert.Equal("circle", (string)CreationId.From(shape));
            // CreateInstance with an argument reaches TestSquare's int constructor, so a side of 4
            // gives the name "square4".
            Assert.Equal("square4", found.Single(i => i.Implementer == typeof(TestSquare)).CreateInstance(4).Name);

            // Without a default constructor the square is left out when one is required.
            var strict = new ImplementationSearchEngine<ITestShape, CreationIdAttribute>(true, true);
            Assert.Equal(typeof(TestCircle), strict.Search(typeof(TestCircle).Assembly).Single().Implementer);
        }

        [Fact]
        public void SearchEngine_SkipsAFileThatIsNotAnAssembly()
        {
            // A random file name under the temp folder keeps runs apart, and the .dll extension
            // makes the engine try to load the file as an assembly.
            string strBogus = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dll");
            File.WriteAllText(strBogus, "not an assembly");
            try
            {
                var engine = new ImplementationSearchEngine<ITestShape, CreationIdAttribute>();
                var found = engine.Search(new[] { strBogus, typeof(TestCircle).Assembly.Location });

                // Both shapes still come from the test assembly's path, so a count of 2 means the
                // unreadable file was skipped without throwing and added nothing.
                Assert.Equal(2, found.Count);
            }
            finally
            {
                // Deleting in finally removes the file even when an assertion fails.
                File.Delete(strBogus);
            }
        }

        [Fact]
        public void CreationId_ComparesOrdinallyAndIsFoundOnlyOnMarkedTypes()
        {
            var id = new CreationId("circle");

            Assert.True(id.Equals(new CreationId("circle")));
            Assert.True(id.Equals("circle"));
            // Comparison is case-sensitive, so "Circle" does not match "circle".
            Assert.False(id.Equals("Circle"));
            Assert.False(id.Equals((string)null));
            Assert.True(CreationId.Equals(null, null));
            Assert.False(CreationId.Equals(id, null));
            // Converting a null id to string gives the empty string rather than throwing.
            Assert.Equal(string.Empty, (string)(CreationId)null);
            // An empty id is refused with ArgumentNullException, not ArgumentException.
            Assert.Throws<ArgumentNullException>(() => new CreationId(""));

            Assert.True(CreationIdAttribute.Find<TestCircle>().Equals(id));
            Assert.Null(CreationIdAttribute.Find<TestTriangle>());
            // From throws for an object whose type has no attribute, whereas Find returns null for
            // it.
            Assert.Throws<InvalidOperationException>(() => CreationId.From(new TestTriangle()));
        }

        /// <summary>
        /// Each row gives the names already in use and the name expected for the prefix "Shape";
        /// the lists also hold a name with another prefix and one with a non-numeric suffix.
        /// </summary>
        [Theory]
        [InlineData(new string[0], "Shape1")]
        [InlineData(new[] { "Shape1", "Shape3", "Other9" }, "Shape4")]
        [InlineData(new[] { "Shape5", "Shape7" }, "Shape4")]
        [InlineData(new[] { "Shape2", "ShapeX" }, "Shape3")]
        public void NameCreationService_PicksAFreeSuffix(string[] astrExisting, string strExpected)
        {
            Assert.Equal(strExpected, new NameCreationService().CreateName(astrExisting, "Shape"));
        }

        [Fact]
        public void NameCreationService_NamesAfterSitedComponentsAndValidates()
        {
            var service = new NameCreationService();
            // Disposing the container at the end of the block also disposes the components added
            // to it.
            using (var container = new Container())
            {
                container.Add(new TestNamedComponent(), "TestNamedComponent1");
                container.Add(new TestNamedComponent(), "TestNamedComponent2");
                container.Add(new Component(), "Component7");

                // Only names of TestNamedComponent count: Component7 has another prefix, and the
                // two existing numbers lead to 3.
                Assert.Equal("TestNamedComponent3", service.CreateName(container, typeof(TestNamedComponent)));
            }

            Assert.True(service.IsValidName("Button_1"));
            // A name may not start with a digit.
            Assert.False(service.IsValidName("1_"));
            service.ValidateName("x");
            // An underscore on its own is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => service.ValidateName("_"));
            // The whole name must match, not a part of it.
            Assert.Throws<ArgumentOutOfRangeException>(() => service.ValidateName("2nd shape"));
        }
    }
}
