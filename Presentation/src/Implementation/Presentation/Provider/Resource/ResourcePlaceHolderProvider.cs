/*
 * Returns the same embedded placeholder image for every resource and ignores the resource
 * argument.
 */
using System.IO;
using System.Threading.Tasks;
using Business.Contract.Model.Resource;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.Resource
{
    public class ResourcePlaceHolderProvider : IResourcePlaceHolderProvider
    {
        private const string _placeholderResourceId = "Presentation.Resources.Image.image_placeholder.png";

        public Task<Stream> GetResourcePlaceholderAsync(IResource resource)
        {
            // GetManifestResourceStream returns null if no embedded resource has this name. Each
            // call opens a new stream, which the caller must dispose.
            return Task.FromResult(GetType().Assembly.GetManifestResourceStream(_placeholderResourceId));
        }
    }
}
