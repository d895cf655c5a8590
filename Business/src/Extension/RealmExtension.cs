namespace Business.Extension
{
    using Business.Contract.Exceptions;
    using Realms;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Provides <see cref="Realm"/> data access extensions.
    /// </summary>
    internal static class RealmExtension
    {
        /// <summary>
        /// Retrieves the first object matching the provided condition.
        /// This will throw <see cref="EntityNotFoundException"/> if the condition is not fulfilled.
        /// </summary>
        /// <typeparam name="T">The <see cref="Realm"/> model type.</typeparam>
        /// <param name="realm">The <see cref="Realm"/> on which to execute.</param>
        /// <param name="condition">The condition to fulfill.</param>
        /// <exception cref="EntityNotFoundException" />
        public static T GetAny<T>(this Realm realm, Expression<Func<T, bool>> condition, string? conditionString = null)
            where T : class, IRealmObject
        {
            // GetMany throws when nothing matches, so First never sees an empty sequence.
            // conditionString is used only in the exception message.
            return realm.GetMany(condition, conditionString).First();
        }

        /// <summary>
        /// Retrieves the object with the provided ID.
        /// This will throw <see cref="EntityNotFoundException"/> if the item does not exist.
        /// </summary>
        /// <typeparam name="T">The <see cref="Realm"/> model type.</typeparam>
        /// <param name="realm">The <see cref="Realm"/> on which to execute.</param>
        /// <param name="id">The object ID.</param>
        /// <exception cref="EntityNotFoundException" />
        public static T Get<T>(this Realm realm, string id)
            where T : class, IRealmObject
        {
            if (id is null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            // Find looks the object up by primary key and returns null when none exists.
            var entity = realm.Find<T>(id);

            ThrowIfNull(entity, id);

            return entity;
        }

        /// <summary>
        /// Retrieves the filtered collection that were found.
        /// This will throw <see cref="EntityNotFoundException"/> if count is 0.
        /// </summary>
        /// <typeparam name="T">The <see cref="Realm"/> model type.</typeparam>
        /// <param name="realm">The <see cref="Realm"/> on which to execute.</param>
        /// <param name="condition">The condition to fulfill.</param>
        /// <exception cref="EntityNotFoundException" />
        public static IEnumerable<T> GetMany<T>(this Realm realm, Expression<Func<T, bool>> condition, string? conditionString = null)
            where T : class, IRealmObject
        {
            // The search result is already a materialised list, so Count does not run a second
            // query.
            var elements = realm.Search(condition);

            // Nothing found, throw EntityNotFoundException
            if (elements.Count() == 0)
            {
                // The message shows the caller's description of the condition. With no description
                // the braces are left empty.
                throw new EntityNotFoundException(typeof(T), $"unfulfilled condition {{ {conditionString} }}");
            }

            return elements;
        }


        /// <summary>
        /// Searches the filtered collection.
        /// This will return an empty list if nothing was found.
        /// </summary>
        /// <typeparam name="T">The <see cref="Realm"/> model type.</typeparam>
        /// <param name="realm">The <see cref="Realm"/> on which to execute.</param>
        /// <param name="condition">The condition to fulfill.</param>
        public static IEnumerable<T> Search<T>(this Realm realm, Expression<Func<T, bool>> condition)
            where T : class, IRealmObject
        {
            if (condition is null)
            {
                throw new ArgumentNullException(nameof(condition));
            }

            // ToList runs the query right away, so the results are a snapshot and do not update
            // when the database changes.
            return realm.All<T>().Where(condition).ToList();
        }

        /// <summary>
        /// Removes the object with the provided ID. This will throw <see cref="EntityNotFoundException"/>.
        /// </summary>
        /// <typeparam name="T">The <see cref="Realm"/> model type.</typeparam>
        /// <param name="realm">The <see cref="Realm"/> on which to execute.</param>
        /// <param name="id">The object ID.</param>
        /// <exception cref="EntityNotFoundException" />
        public static void RemoveOrThrow<T>(this Realm realm, string id)
            where T : class, IRealmObject
        {
            if (id is null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            // Get throws EntityNotFoundException for an unknown id before any removal, and Remove
            // must run inside a write transaction.
            var entity = realm.Get<T>(id);

            realm.Remove(entity);
        }

        /// <summary>
        /// Turns a null lookup result into EntityNotFoundException, carrying the model type and the
        /// extra text.
        /// </summary>
        private static void ThrowIfNull<T>(T entity, string? extra = null)
            where T : class, IRealmObjectBase
        {
            if (entity == null)
            {
                throw new EntityNotFoundException(typeof(T), extra);
            }
        }
    }
}
