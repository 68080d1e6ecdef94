/*
 * Decodes a Base64 string as UTF-8 text and uses the result as a composite format string for the
 * arguments.
 */
using System;
using System.Text;

public static class StringExtensions
{
    public static string Format64(this string strFormatString, params object[] p)
    {
        var buffer = Convert.FromBase64String(strFormatString);

        strFormatString = System.Text.Encoding.UTF8.GetString(buffer);

        return string.Format(strFormatString, p);
    }
}
