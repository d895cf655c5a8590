using System.Collections;
using System.Linq;
using Realms;

namespace Data.RealmDatabase.Extension
{
    public static class RealmObjectExtensions
    {
        /// <summary>
        /// A copy of <paramref name="realmObject"/> that no realm holds, to be read outside the
        /// Realm thread: its values, its links (the same objects) and the items of its lists; null
        /// for null.
        /// </summary>
        public static T Clone<T>(this T realmObject)
            where T : RealmObject, new()
        {
            if (realmObject == null)
            {
                return null;
            }

            var clone = new T();
            foreach (var property in typeof(T).GetProperties().Where(p => p.DeclaringType != typeof(RealmObject) && p.GetIndexParameters().Length == 0))
            {
                if (property.CanWrite)
                {
                    property.SetValue(clone, property.GetValue(realmObject));
                }
                else if (property.GetValue(clone) is IList list && property.GetValue(realmObject) is IList items)
                {
                    foreach (var item in items)
                    {
                        list.Add(item);
                    }
                }
            }

            return clone;
        }
    }
}
