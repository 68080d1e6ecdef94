/*
 * Attribute that tags an assembly or a class with a category string, set once through the
 * constructor.
 */
using System;

namespace ZENVAREL.ServicesModel.Plugins
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class)]
    public class PluginCategoryAttribute : Attribute
    {
        public string Category { get; private set; }

        public PluginCategoryAttribute(string strCategory)
        {
            Category = strCategory;
        }
    }
}
