/*
 * Gives the download URI for a resource description, asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace Business.Service.Resource
{
    using Contract.Service.Resource;

    internal interface IResourceDescriptionUriProvider
    {
        Task<Uri> GetDownloadUriAsync(IResourceDescription resourceDescription);
    }
}
