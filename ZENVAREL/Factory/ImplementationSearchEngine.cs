/*
 * Finds public classes that implement TRequiredInterface and carry TAttribute, scanning either one
 * loaded assembly or the library files in a folder. The folder overloads build a pattern such as
 * *.dll, load each file with Assembly.LoadFrom, and hand each assembly to the per-assembly search.
 * That search collects one Implementation per matching class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZENVAREL.Factory
{
    public class ImplementationSearchEngine<TRequiredInterface, TAttribute>
        where TRequiredInterface : class
        where TAttribute : Attribute
    {
        /// <summary>
        /// Passed as the inherit flag when reading TAttribute, so a class can qualify through an
        /// attribute on a base class.
        /// </summary>
        private bool m_bAllowInheritance;
        /// <summary>
        /// When set, classes without a public parameterless constructor are skipped, so the results
        /// suit the argument-free CreateInstance.
        /// </summary>
        private bool m_bRequireDefaultConstructor;

        /// <summary>
        /// The default assembly extension of assemblies to search in
        /// </summary>
        public const string DefaultLibraryExtension = "dll";

        public ImplementationSearchEngine(bool bAllowInheritance = true, bool bRequireDefaultConstructor = false)
        {
            m_bAllowInheritance = bAllowInheritance;
            m_bRequireDefaultConstructor = bRequireDefaultConstructor;
        }

        public List<Implementation<TRequiredInterface, TAttribute>> Search(string strBasePath,
            System.IO.SearchOption Option)
        {
            return Search(strBasePath, DefaultLibraryExtension, Option);
        }

        public List<Implementation<TRequiredInterface, TAttribute>> Search(string strBasePath,
            string strExtension = DefaultLibraryExtension, System.IO.SearchOption Option = System.IO.SearchOption.TopDirectoryOnly)
        {
            // strExtension is given without the dot; "dll" becomes "*.dll".
            string strPattern = string.Format(@"*.{0}", strExtension);

            return Search(System.IO.Directory.GetFiles(strBasePath, strPattern, Option));
        }

        public List<Implementation<TRequiredInterface, TAttribute>> Search(string[] astrFiles)
        {
            var result = new List<Implementation<TRequiredInterface, TAttribute>>();

            foreach (string file in astrFiles)
            {
                try
                {
                    // A file that fails to load or to list its types is traced and skipped, so one
                    // bad file does not abort the search.
                    result.AddRange(this.Search(Assembly.LoadFrom(file)));
                }
                catch(Exception E)
                {
                    System.Diagnostics.Trace.TraceWarning(@"Failed to load from " + file + @": " + E.Message);
                }
            }
            
            return result;
        }

        public List<Implementation<TRequiredInterface, TAttribute>> Search(Assembly assembly)
        {
            var result = new List<Implementation<TRequiredInterface, TAttribute>>();

            foreach (Type t in assembly.GetExportedTypes())
            {
                if (t.IsClass)
                {
                    if (!(typeof(TRequiredInterface).IsAssignableFrom(t)))
                        continue;

                    var Attributes = t.GetCustomAttributes(typeof(TAttribute), m_bAllowInheritance);

                    if (Attributes.Length == 0)
                        continue;

                    if (m_bRequireDefaultConstructor)
                    {
                        if (t.GetConstructor(Type.EmptyTypes) == null)
                            continue;
                    }

                    // When a class carries several matching attributes, only the first is kept.
                    result.Add(new Implementation<TRequiredInterface, TAttribute>(t, (TAttribute)Attributes[0]));
                }
            }

            return result;
        }
    }
}
