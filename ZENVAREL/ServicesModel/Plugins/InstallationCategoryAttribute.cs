/*
 * Attribute holding one category string, set only by its constructor; the default AttributeUsage
 * rules apply.
 */
using System;

namespace ZENVAREL.ServicesModel.Plugins
{
    public class InstallationCategoryAttribute : Attribute
    {
        public string InstallCategory
        {
            get;
            private set;
        }

        public InstallationCategoryAttribute(string strCategory)
        {
            this.InstallCategory = strCategory;
        }
    }
}
