using System;

namespace TalreRen.Forms
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Runs the action on the object and returns the object, so views can be set up in one
        /// expression.
        /// </summary>
        public static T Apply<T>(this T obj, Action<T> action)
        {
            action(obj);
            return obj;
        }
    }
}
