using System;
using System.Threading;

namespace RapidButton.Tests
{
    /// <summary>
    /// Base of tests that make windows on the test thread. Mono installs its WinForms context on the
    /// thread when a control is made; it is put back after each test, so that a later async test
    /// does not post its continuations to a thread that is waiting for it.
    /// </summary>
    public abstract class WinFormsTest : IDisposable
    {
        private readonly SynchronizationContext m_OldContext = SynchronizationContext.Current;

        public void Dispose()
        {
            SynchronizationContext.SetSynchronizationContext(m_OldContext);
        }
    }
}
