/*
 * Stores the user's chosen culture name in a private Android shared-preferences file and turns it
 * back into a CultureInfo on read. A lazily created singleton exposes one read/write property.
 * Each access reopens the preferences through the application context, so the instance caches
 * nothing. Reads fall back to English when the stored name is empty or not a known culture.
 */
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;

namespace TalreRen.Forms.Droid.Helper
{
    public class CultureInfoHelper
    {
        public const string SharedPreference_Key = "CultureInfoHelper";
        public const string UserCultureInfo_Key = "UserCultureInfo";

        private static CultureInfoHelper _instance;

        private CultureInfoHelper() { }

        public static CultureInfoHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CultureInfoHelper();
                }
                return _instance;
            }
        }

        public CultureInfo UserCultureInfo
        {
            get
            {
                // The "en" default applies only when the key is absent; a stored empty string
                // skips the lookup and reaches the fallback below.
                string cultureName = SharedPreferences.GetString(UserCultureInfo_Key, "en");
                if (!string.IsNullOrEmpty(cultureName))
                {
                    try
                    {
                        // An unrecognized stored name throws CultureNotFoundException, which is
                        // swallowed so the getter falls through to English.
                        return CultureInfo.GetCultureInfo(cultureName);
                    }
                    catch (CultureNotFoundException)
                    {
                    }
                }
                return new CultureInfo("en");
            }
            set
            {
                string cultureName = value.Name;
                // Only the culture name is kept; Commit writes synchronously before the setter
                // returns.
                SharedPreferences.Edit().PutString(UserCultureInfo_Key, cultureName).Commit();
            }
        }

        private Context Context => Application.Context;
        private ISharedPreferences SharedPreferences => Context.GetSharedPreferences(SharedPreference_Key, FileCreationMode.Private);
    }
}
