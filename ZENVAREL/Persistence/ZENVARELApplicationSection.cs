using System.Configuration;

namespace ZENVAREL.Persistence
{
    /// <summary>
    /// The &lt;zenvarel&gt; section of the application's configuration file:
    /// <code>
    /// &lt;section name="zenvarel" type="ZENVAREL.Persistence.ZENVARELApplicationSection, ZENVAREL"/&gt;
    /// &lt;zenvarel tag="..." updateMode="DownloadUpdates"&gt;&lt;urls homePage="..." purchase="..." updateSite="..."/&gt;&lt;/zenvarel&gt;
    /// </code>
    /// </summary>
    public class ZENVARELApplicationSection : ConfigurationSection
    {
        private const string SectionName = "zenvarel";

        /// <summary>
        /// Returns the section of the application's configuration, or a section holding the
        /// defaults when the configuration has none.
        /// </summary>
        public static ZENVARELApplicationSection GetConfigSection()
        {
            return ConfigurationManager.GetSection(SectionName) as ZENVARELApplicationSection
                ?? new ZENVARELApplicationSection();
        }

        /// <summary>
        /// The tag that names the application to the update service.
        /// </summary>
        [ConfigurationProperty("tag", DefaultValue = "")]
        public string Tag
        {
            get { return (string)this["tag"]; }
        }

        /// <summary>
        /// How updates are handled; the update code parses the text.
        /// </summary>
        [ConfigurationProperty("updateMode", DefaultValue = "")]
        public string UpdateMode
        {
            get { return (string)this["updateMode"]; }
        }

        [ConfigurationProperty("urls")]
        public UrlsElement Urls
        {
            get { return (UrlsElement)this["urls"]; }
        }

        /// <summary>
        /// The web addresses the application opens or calls.
        /// </summary>
        public class UrlsElement : ConfigurationElement
        {
            [ConfigurationProperty("homePage", DefaultValue = "")]
            public string HomePage
            {
                get { return (string)this["homePage"]; }
            }

            /// <summary>
            /// The page where the product is bought.
            /// </summary>
            [ConfigurationProperty("purchase", DefaultValue = "")]
            public string Purchase
            {
                get { return (string)this["purchase"]; }
            }

            /// <summary>
            /// The base address of the update service.
            /// </summary>
            [ConfigurationProperty("updateSite", DefaultValue = "")]
            public string UpdateSite
            {
                get { return (string)this["updateSite"]; }
            }
        }
    }
}
