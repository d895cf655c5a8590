/*
 * Converts a Java Locale to a .NET CultureInfo by trying language-country first and then the
 * language alone, returning null for a null locale or when both attempts fail.
 */
using System.Globalization;
using Java.Util;

namespace ApplicationService.Android.Extension
{
    public static class LocaleExtensions
    {
        public static CultureInfo ToCultureInfo(this Locale locale)
        {
            if (locale == null)
            {
                return null;
            }

            var language = locale.Language;
            var country = locale.Country;
            
            try
            {
                // For example, "en" and "US" give "en-US"; if CultureInfo rejects the combined
                // name, the language alone is tried.
                return new CultureInfo($"{language}-{country}");
            }
            catch 
            {
                try
                {
                    // A null language is passed as an empty name rather than as null.
                    return new CultureInfo(language ?? "");
                }
                catch 
                {
                    return null;
                }
            }
        }
    }
}
