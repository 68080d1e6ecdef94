/*
 * Contract for subscribing someone, optionally tagged with a source, returning a bool result.
 */
using System;

namespace ZENVAREL.Services
{
    public interface INewsletterSubscriptionEngine
    {
        bool Subscribe(Subscriber s, String strSource = null);
    }
}
