using System;
using Realms;

namespace Data.RealmDatabase
{
    public static class RealmObjectWithExtensions
    {
        /// <summary>
        /// Runs <paramref name="initialize"/> on a new realm object, for what an object initializer
        /// cannot set (such as list items), and returns the object.
        /// </summary>
        public static T With<T>(this T realmObject, Action<T> initialize)
            where T : IRealmObject
        {
            initialize(realmObject);
            return realmObject;
        }
    }
}
