/*
 * Extension helpers for fetching typed services from a component's site, from an ISite, or from
 * any IServiceProvider. They also run a callback with a service under three policies: Optionally
 * and Expect skip quietly when the site or service is absent, while Require throws.
 */
using System;
using System.ComponentModel;

public static class ServiceExtensions
{
    public static T GetService<T>(this IComponent Component)
    {
        if (Component.Site == null)
        {
            throw new ArgumentNullException(nameof(Component), "Component is not sited");
        }

        // A missing service comes back as null; the cast passes that through for reference types
        // but throws NullReferenceException when T is a value type.
        return ((T)((Component.Site).GetService(typeof(T))));
    }

    public static T GetService<T>(this ISite Site)
    {
        if (Site == null)
            throw new ArgumentNullException(nameof(Site));

        return ((T)(Site.GetService(typeof(T))));
    }

    public static T GetService<T>(this IServiceProvider Provider)
    {
        if (Provider == null)
            throw new ArgumentNullException(nameof(Provider));

        return ((T)(Provider.GetService(typeof(T))));
    }

    public static void Optionally(this ISite Site, Action<ISite> action)
    {
        if (Site != null)
        {
            action(Site);
        }
    }

    public static bool Optionally<IService>(this ISite Site, Action<IService> action)
    {
        if (Site != null)
        {
            var i = GetService<IService>(Site);

            if (i != null)
            {
                action(i);

                // True tells the caller that the action ran.
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Behaves the same as Optionally(ISite, Action&lt;ISite&gt;): a null site is silently skipped.
    /// </summary>
    public static void Expect(this ISite Site, Action<ISite> action)
    {
        if (Site != null)
        {
            action(Site);
        }
    }

    public static void Expect<IService>(this ISite Site, Action<IService> action)
        where IService : class
    {
        if (Site != null)
        {
            var i = GetService<IService>(Site);

            if (i != null)
            {
                action(i);
            }
        }
    }

    public static void Require(this ISite Site, Action<ISite> action)
    {
        if (Site == null)
            throw new ArgumentNullException(nameof(Site));

        action(Site);
    }

    public static void Require<IService>(this ISite Site, Action<IService> action)
    {
        if (Site == null)
            throw new ArgumentNullException(nameof(Site));

        var i = GetService<IService>(Site);

        // A missing service becomes an InvalidOperationException naming the service type and the
        // site's name.
        if (i == null)
        {
            throw new InvalidOperationException(string.Format("Failed to retrieve service {0} from site {1}",
                typeof(IService), Site.Name));
        }

        action(i);
    }
}
