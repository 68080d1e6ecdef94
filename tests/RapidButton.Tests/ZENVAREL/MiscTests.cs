/*
 * Covers small helpers. Dispatch extension methods on event delegates call each listener in turn
 * and keep going when one of them throws. The Subscriber data contract has length limits and a
 * Sanitize step for data read without its constructor. Attribute readers work on types, enums and
 * components. The events are private members of the test class, and xUnit builds a new instance
 * for each test, so listeners do not carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Runtime.Serialization;
using System.Text;
using Xunit;
using ZENVAREL;
using ZENVAREL.Factory;
using ZENVAREL.Services;
using ZENVAREL.ServicesModel.Plugins;

namespace RapidButton.Tests.Zenvarel
{
    public class MiscTests
    {
        /// <summary>
        /// Three delegate kinds are declared so that each Dispatch overload is reached.
        /// </summary>
        private event EventHandler<EventValueArgs<int>> ValueChanged;
        private event EventHandler Changed;
        private event PropertyChangedEventHandler PropertyChanged;

        [Fact]
        public void EventHelper_AFailingListenerDoesNotStopTheRest()
        {
            var seen = new List<string>();
            ValueChanged += (s, e) => throw new InvalidOperationException("first fails");
            ValueChanged += (s, e) => seen.Add("value " + e.Current);
            Changed += (s, e) => throw new InvalidOperationException("first fails");
            Changed += (s, e) => seen.Add("changed " + (s == this));
            PropertyChanged += (s, e) => throw new InvalidOperationException("first fails");
            PropertyChanged += (s, e) => seen.Add("property " + e.PropertyName);

            // Dispatch wraps 5 in EventValueArgs, and the second listener reads it back as
            // Current.
            ValueChanged.Dispatch(this, 5);
            Changed.Dispatch(this);
            PropertyChanged.Dispatch(this, "Name");

            // Each first listener throws, yet every second listener ran and no exception came out
            // of Dispatch.
            Assert.Equal(new[] { "value 5", "changed True", "property Name" }, seen);
        }

        [Fact]
        public void EventHelper_BuildsFreshArgumentsForEachListener()
        {
            EventHandler<CreationIdEventArgs> handlers = null;
            var args = new List<CreationIdEventArgs>();
            handlers += (s, e) => { args.Add(e); throw new Exception("fails"); };
            handlers += (s, e) => args.Add(e);
            int nBuilt = 0;

            // The factory runs once per listener, so two listeners give two builds and each
            // listener gets its own arguments object.
            handlers.Dispatch(this, () => { ++nBuilt; return new CreationIdEventArgs(new CreationId("x")); });
            ((Delegate)handlers).Dispatch(this, () => new CreationIdEventArgs(new CreationId("y")));

            // Only the first call's builds are counted; the second call goes through the untyped
            // Delegate overload.
            Assert.Equal(2, nBuilt);
            // Two calls times two listeners give four recorded arguments, and the last two come
            // from the second call with id "y".
            Assert.Equal(4, args.Count);
            Assert.NotSame(args[0], args[1]);
            Assert.Equal("y", (string)args[3].Id);
        }

        [Fact]
        public void Subscriber_EnforcesLimits()
        {
            string strLong = new string('a', Subscriber.MaximumNameLength + 1);
            // The MailAddress carries a display name, but only its address part is kept, and the
            // null first name becomes empty.
            var s = new Subscriber(new MailAddress("Ann Lee <ann@example.com>"), null, "Lee");

            Assert.Equal("ann@example.com", s.EmailAddress);
            Assert.Equal(string.Empty, s.FirstName);
            Assert.Throws<ArgumentOutOfRangeException>(() => new Subscriber(new MailAddress("a@b.c"), strLong, "x"));
            Assert.Throws<ArgumentOutOfRangeException>(() => new Subscriber(new MailAddress("a@b.c"), "x", strLong));
            // The length limit also applies to the whole address.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Subscriber(new MailAddress(strLong + "@example.com"), "x", "y"));
            Assert.Throws<ArgumentNullException>(() => new Subscriber(null, "x", "y"));
        }

        [Fact]
        public void Subscriber_SanitizeTruncatesReadDataAndRejectsAMissingAddress()
        {
            string strLong = new string('b', 120);
            // DataContractSerializer does not run the constructor, so the 120-character first name
            // and the long address get past the limits; this is why Sanitize is needed.
            Subscriber s = Read("<EmailAddress>" + strLong + "@x.org</EmailAddress><FirstName>" + strLong + "</FirstName><LastName>Lee</LastName>");

            // True means the record is usable once it has been truncated to the limits.
            Assert.True(s.Sanitize());
            Assert.Equal(Subscriber.MaximumNameLength, s.FirstName.Length);
            Assert.Equal(Subscriber.MaximumEmailLength, s.EmailAddress.Length);
            Assert.Equal("Lee", s.LastName);

            // With no address, Sanitize reports false.
            Assert.False(Read("<FirstName>Ann</FirstName>").Sanitize());
        }

        private static Subscriber Read(string strMembers)
        {
            // The namespace is the default data-contract namespace for the ZENVAREL.Services CLR
            // namespace, and the members are then matched by element name.
            string strXml = "<Subscriber xmlns=\"http://schemas.datacontract.org/2004/07/ZENVAREL.Services\">" + strMembers + "</Subscriber>";
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(strXml)))
            {
                return (Subscriber)new DataContractSerializer(typeof(Subscriber)).ReadObject(ms);
            }
        }

        [Fact]
        public void AttributeExtensions_ReadAttributesAndDisplayNames()
        {
            // With false, inherited attributes are not looked at, so the derived class, which has
            // none of its own, gives null.
            Assert.Equal("test.installer", typeof(TestServiceInstaller).GetFirst<PluginAttribute>(false).Id);
            Assert.Null(typeof(TestDerivedPlugin).GetFirst<PluginAttribute>(false));
            // With true, both attributes of TestMultiPlugin are returned for the derived class.
            Assert.Equal(2, typeof(TestDerivedPlugin).GetAttributes<PluginAttribute>(true).Count());
            Assert.Empty(typeof(TestTriangle).GetAttributes<PluginAttribute>(true));

            // GetDescriptors pairs each enum name with its value, in declaration order.
            Assert.Equal(new[] { ("Red", TestColour.Red), ("Green", TestColour.Green) },
                AttributeExtensions.GetDescriptors<TestColour>());

            Assert.Equal("Friendly name", AttributeExtensions.GetDisplayName(new TestNamedComponent()));
            // A type without DisplayName falls back to its type name, unless false is passed,
            // which gives null instead.
            Assert.Equal("TestTriangle", AttributeExtensions.GetDisplayName(typeof(TestTriangle)));
            Assert.Null(AttributeExtensions.GetDisplayName(typeof(TestTriangle), false));
        }
    }
}
