/*
 * Reflection helpers that read attributes from types and enum members and turn them into names for
 * display. GetFirst and GetAttributes wrap GetCustomAttributes and return null or an empty
 * sequence when nothing matches. The enum helpers pair each value with the name from its
 * DisplayAttribute. The type helpers read DisplayNameAttribute or DisplayAttribute and fall back
 * to the type name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

public static class AttributeExtensions
{
    /// <summary>
    /// Returns null when the type carries no TAttribute; when there are several, the first one
    /// reflection reports is used.
    /// </summary>
    public static TAttribute GetFirst<TAttribute>(this Type t, bool bInherit)
        where TAttribute : Attribute
    {
        var matches = t.GetCustomAttributes(typeof(TAttribute), bInherit);

        if (matches.Length == 0)
            return default(TAttribute);

        return matches[0] as TAttribute;
    }

    public static IEnumerable<TAttribute> GetAttributes<TAttribute>(this Type t, bool bInherit)
        where TAttribute : Attribute
    {
        var matches = t.GetCustomAttributes(typeof(TAttribute), bInherit);

        if (matches.Length == 0)
        {
            return Array.Empty<TAttribute>();
        }

        // The cast is lazy; GetCustomAttributes was asked for TAttribute, so the array holds only
        // such instances.
        return matches.Cast<TAttribute>();
    }

    public static IEnumerable<(string Name, TFlag Value)> GetDescriptors<TFlag>()
        where TFlag : Enum
    {
        // Enum.GetValues orders values by their unsigned magnitude, not by declaration order, so
        // that is also the order of the pairs.
        foreach (TFlag v in Enum.GetValues(typeof(TFlag)))
        {
            yield return (GetDisplayName<TFlag>(v), v);
        }
    }

    public static string GetDisplayName<TFlag>(this TFlag v)
        where TFlag : Enum
    {
        // Looks up the enum field named after the value; for [Display(Name = "Low speed")] Slow
        // this yields "Low speed", and for a member without the attribute it yields "Slow".
        if (v.GetType().GetField(v.ToString()).GetCustomAttributes(typeof(DisplayAttribute), false) is DisplayAttribute[] rgDisplayAttributes)
        {
            if (rgDisplayAttributes.Length != 0)
            {
                // GetName resolves the name through ResourceType when one is set, so the result
                // can be localized.
                string strName = rgDisplayAttributes[0].GetName();

                if (string.IsNullOrEmpty(strName))
                    return v.ToString();

                return strName;
            }
        }

        return v.ToString();
    }

    public static string GetDisplayName(object c, bool bDefaultToTypeName = true)
    {
        if (c == null)
            throw new ArgumentNullException(nameof(c));

        return GetDisplayName(c.GetType(), bDefaultToTypeName);
    }

    public static string GetDisplayName(Type t, bool bDefaultToTypeName = true)
    {
        // Reads System.ComponentModel.DisplayNameAttribute, including one inherited from a base
        // class, not the DisplayAttribute used by the enum overload and GetDisplayAttribute.
        if (t.GetCustomAttribute(typeof(System.ComponentModel.DisplayNameAttribute), true) is System.ComponentModel.DisplayNameAttribute attribute)
            return attribute.DisplayName;

        if (bDefaultToTypeName)
            return t.Name;

        return null;
    }

    public static DisplayAttribute GetDisplayAttribute(object c, bool bDefaultToTypeName = true)
    {
        if (c == null)
            throw new ArgumentNullException(nameof(c));

        return GetDisplayAttribute(c.GetType(), bDefaultToTypeName);
    }

    public static DisplayAttribute GetDisplayAttribute(Type t, bool bDefaultToTypeName = true)
    {
        // When no attribute is found, a new DisplayAttribute naming the type is returned, or null
        // when bDefaultToTypeName is false.
        DisplayAttribute attribute = t.GetCustomAttribute(typeof(DisplayAttribute), true) as DisplayAttribute;

        if (attribute == null && bDefaultToTypeName)
        {
            attribute = new DisplayAttribute() { Name = t.Name };
        }

        return attribute;
    }
}
