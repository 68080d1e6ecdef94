/*
 * Implements the design-time INameCreationService. It generates a name for a new component by
 * appending a number to a base name, chosen to avoid the numbers already in use. It also checks
 * names against a regular expression. The container overload gathers the site names of sited
 * components of exactly the given type and uses the type's name as the base. The string overload
 * does the numbering.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Text.RegularExpressions;

namespace ZENVAREL.ServicesModel.Factory
{
    /// <summary>
    /// A simple Name creation service 
    /// </summary>
    public class NameCreationService : INameCreationService
    {
        private readonly Regex m_reNameValidator;
        /// <summary>
        /// The default pattern accepts names that start with an ASCII letter followed by letters,
        /// digits or underscores, and nothing else.
        /// </summary>
        public NameCreationService() : this(@"^[a-zA-Z][a-zA-Z0-9_]*\z") { }
        /// <summary>
        /// The pattern is built once into the readonly field, and IsValidName and ValidateName
        /// reuse it.
        /// </summary>
        public NameCreationService(string strRegularExpression)
        {
            m_reNameValidator = new Regex(strRegularExpression, RegexOptions.None);
        }
        /// <summary>
        /// Only names whose remainder after the base parses as an int are counted. If none are, the
        /// suffix is 1. Otherwise, if the smallest number is above 2 the suffix is one below it,
        /// else one above the largest. Example: base "button" with "button1" and "button3" gives
        /// Min 1 and Max 3, so "button4". With only "button5", Min 5 gives "button4".
        /// </summary>
        public string CreateName(IEnumerable<string> ExistingNames, string strBaseName)
        {
            int Min = int.MaxValue;
            int Max = int.MinValue;
            int Number;
            bool bFound = false;
            foreach (var item in ExistingNames)
            {
                // A name equal to the base has an empty remainder, fails TryParse and is ignored.
                if (item.StartsWith(strBaseName) && int.TryParse(item.Substring(strBaseName.Length), out Number))
                {
                    Min = Math.Min(Min, Number);
                    Max = Math.Max(Max, Number);
                    bFound = true;
                }
            }
            if (!bFound)
                return strBaseName + "1";
            else
            {
                int iSuffix;
                if (Min > 2)
                    iSuffix = Min - 1;
                else
                    iSuffix = Max + 1;
                return strBaseName + iSuffix.ToString();
            }
        }

        public string CreateName(IContainer Container, Type dataType)
        {
            return CreateName(ContainerNames(Container, dataType), dataType.Name);
        }

        /// <summary>
        /// Yields lazily. A null container yields nothing, so the caller then returns the base name
        /// followed by 1.
        /// </summary>
        private IEnumerable<string> ContainerNames(IContainer Container, Type dataType)
        {
            if (Container != null)
            {
                foreach (Component Comp in Container.Components)
                {
                    // Exact type equality: subclasses of dataType are not counted, and unsited
                    // components have no name to count.
                    if (Comp.GetType() == dataType && Comp.Site != null)
                    {
                        yield return Comp.Site.Name;
                    }
                }
            }
        }
        public bool IsValidName(string strName)
        {
            return m_reNameValidator.IsMatch(strName);
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException whenever the name does not match the pattern.
        /// </summary>
        public void ValidateName(string strName)
        {
            if (!IsValidName(strName))
                throw new ArgumentOutOfRangeException("Invalid name");
        }
    }
}
