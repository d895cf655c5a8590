using Business.Contract.Model;
using Business.Contract.Service;
using Business.Service;
using Common.Extension;

namespace Business.Implementation.Service
{
    /// <summary>
    /// A simple implementation which forwards the call to Id helper to generate a new id
    /// </summary>
    /// <typeparam name="T">The model to generate id</typeparam>
    /// <seealso cref="Business.Service.IEntityIdGenerator{T}" />
    public class SimpleEntityIdGenerator<T> : IEntityIdGenerator<T> where T : IEntity
    {
        /// <summary>
        /// Method for creation of unique id
        /// </summary>
        /// <returns>
        /// The newly generated id
        /// </returns>
        public string NewId() => global::Business.Helper.IdHelper.GetNewId();
    }
}
