using System;
using System.Collections.Generic;
using System.Linq;

namespace Business.Model.Entity
{
    /// <summary>
    ///     Class BaseEntity.
    /// </summary>
    /// <seealso cref="EntitySynchronizer.Entity.BaseEntity" />
    internal class BaseEntity : EntitySynchronizer.Entity.BaseEntity
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="BaseEntity" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public BaseEntity(string id)
            : base(id)
        {
        }

        /// <summary>
        ///     Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Id always comes first, followed by the subclass's properties. For example, an entity
            // with id 7 and Name A prints as "Team { Id = 7, Name = A }".
            var stringsToPrint = new[] { (key: "Id", value: Id) }
                .Concat(PropertiesToPrint)
                .Select(kvp => $"{kvp.key} = {kvp.value}");

            string stringProperties = string.Join(", ", stringsToPrint);
            // The doubled braces in the interpolated string produce literal braces around the
            // property list.
            return GetType().Name + $" {{ {stringProperties} }}";
        }

        /// <summary>
        ///     Gets the properties to print.
        /// </summary>
        /// <value>The properties to print.</value>
        protected virtual IEnumerable<(string key, string value)> PropertiesToPrint => Array.Empty<(string key, string value)>();
    }
}
