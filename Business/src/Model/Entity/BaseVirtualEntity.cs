using System;
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model;
using Business.Contract.Model.Team;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity
{
    /// <summary>
    /// Class BaseVirtualEntity.
    /// </summary>
    /// <seealso cref="Business.Contract.Model.IVirtualEntity" />
    internal class BaseVirtualEntity : IVirtualEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseVirtualEntity" /> class.
        /// </summary>
        protected BaseVirtualEntity()
        {
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Unlike BaseEntity, there is no Id here, so an entity with no properties prints as
            // "Name {  }".
            var stringsToPrint = PropertiesToPrint
                .Select(kvp => $"{kvp.key} = {kvp.value}");

            string stringProperties = string.Join(", ", stringsToPrint);
            return GetType().Name + $" {{ {stringProperties} }}";
        }

        /// <summary>
        /// Gets the properties to print.
        /// </summary>
        /// <value>The properties to print.</value>
        protected virtual IEnumerable<(string key, string value)> PropertiesToPrint => Array.Empty<(string key, string value)>();
    }
}
