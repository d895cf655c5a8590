// Stands in for Java.Util.Locale: a language tag.
namespace Java.Util
{
    public partial class Locale : Java.Lang.Object
    {
        public Locale(string language)
        {
            Language = language;
        }

        public Locale(string language, string country)
        {
            Language = language;
            Country = country;
        }

        /// <summary>
        /// Language gets the whole culture name (en-US); Java's splits off the country.
        /// </summary>
        public static Locale Default => new Locale(System.Globalization.CultureInfo.CurrentCulture.Name);

        public string Language { get; }

        public string Country { get; } = string.Empty;

        public string ToLanguageTag() => string.IsNullOrEmpty(Country) ? Language.Replace('_', '-') : Language + "-" + Country;

        public override string ToString() => string.IsNullOrEmpty(Country) ? Language : Language + "_" + Country;
    }
}
