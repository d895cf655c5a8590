/*
 * Reads typed values from an application's resources and finds the page now on screen. A found
 * resource goes through TryEvaluate, which accepts a value already of type T or unwraps an
 * OnIdiom<T> or OnPlatform<T> by its implicit conversion to T; anything else yields the caller's
 * default.
 */
using System;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Extensions
{
    public static class ApplicationExtensions
    {
        public static T FromResources<T>(this Application application, string key, T defaultValue = default(T))
        {
            if (application == null)
                throw new ArgumentNullException(nameof(application));
            
            // A missing key and a value of the wrong type both end at defaultValue; an int
            // resource read as double falls through, since a boxed int is not a double.
            if (application.Resources.TryGetValue(key, out object result))
            {
                if (TryEvaluate(result, out T evaluatedResult))
                    return evaluatedResult;
            }

            return defaultValue;
        }

        public static Page GetCurrentPage(this Application application)
        {
            if (application == null)
                return null;

            // A null MainPage reaches GetCurrentPage as null, which returns null.
            return application.MainPage.GetCurrentPage();
        }

        static bool TryEvaluate<T>(object value, out T evaluatedValue)
        {
            if (value is T)
            {
                var raw = (T)value;
                evaluatedValue = raw;
                return true;
            }
            // The conversion picks the value for the running idiom or platform, and the recursive
            // call then checks that value as T.
            if (value is OnIdiom<T>)
                return TryEvaluate((T)(OnIdiom<T>)value, out evaluatedValue);
            if (value is OnPlatform<T>)
                return TryEvaluate((T)(OnPlatform<T>)value, out evaluatedValue);

            evaluatedValue = default(T);
            return false;
        }
    }
}
