/*
 * Extends the resource service with an asynchronous check of whether a described resource can be
 * lazily loaded.
 */
using System.Threading.Tasks;

namespace Business.Service.Resource
{
    using Business.Contract.Service.Resource;

    internal interface ILazyLoadingResourceService : IResourceService
    {
        Task<bool> CanLazyLoadAsync(
            IResourceDescription resourceDescription
        );
    }
}
