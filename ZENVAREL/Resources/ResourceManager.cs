/*
 * Exposes one named trial resource through IResourceCurator, rereading its record from the
 * registry on every call instead of caching it.
 */
using ZENVAREL.License;
using ZENVAREL.Services;
using System.Resources;
using System.Windows.Forms;

namespace ZENVAREL.Resources
{
    public class ResourceManager : IResourceCurator
    {
        private readonly string m_strResource;
        private readonly int m_nMaxUse;
        private readonly int m_nResourceId;

        public ResourceManager(string strResource, int nId, int nMaxUse)
        {
            m_strResource = strResource;
            m_nMaxUse = nMaxUse;
            m_nResourceId = nId;
        }

        public IResourceInfo GetResourceInfo()
        {
            return GetResource();
        }

        /// <summary>
        /// Load, consume and save run in this order on each call, so the returned remaining count
        /// is already stored.
        /// </summary>
        public int Consume()
        {
            ResourceInfo ci = GetResource();
            int nRemaining = ci.Consume();

            Persistence.Save(m_strResource, ci);

            return nRemaining;
        }

        public bool Register(IWin32Window Parent)
        {
            return RegistrationManager.PromptForRegistration(Parent, m_nResourceId);
        }

        /// <summary>
        /// When no record exists yet, a fresh one is created and saved at once, so even
        /// GetResourceInfo can write to the registry.
        /// </summary>
        private ResourceInfo GetResource()
        {
            ResourceInfo ci = Persistence.Load(m_strResource, m_nMaxUse);
            if (ci is null)
            {
                ci = new ResourceInfo(m_nMaxUse);

                Persistence.Save(m_strResource, ci);
            }

            return ci;
        }
    }
}
