/*
 * Builds a download URI for a resource from per-project URL templates served by the REST API. The
 * templates are fetched once per project and cached for ten minutes as a map from ResourceType to
 * template string, with the API's string keys turned into enum values by the converter. The
 * resource id plus its format extension then fill the "{{resource}}" placeholder of the template
 * for the resource's type. A type with no template gives null instead of a URI.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Service.Resource;
using Common.Contract.Converter;
using Common.Extension;
using Data.RestApi.Contract.Service.Resource;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Service.Resource;
using Common.Caching.Contract;
using Common.EnumConverter;

namespace Business.Implementation.Service.Resource
{
    internal class PresignedURIResourceDescriptionUriProvider : IResourceDescriptionUriProvider
    {
        private readonly IRestApiResourceService                      _restApiResourceService;
        private readonly IEnumConverter<ResourceType>                 _resourceTypeEnumConverter;
        private readonly ICache<IDictionary<ResourceType, string>>    _cache;

        public PresignedURIResourceDescriptionUriProvider(IRestApiResourceService restApiResourceService,
                                                          IEnumConverter<ResourceType> resourceTypeEnumConverter,
                                                          ICache<IDictionary<ResourceType, string>> cache)
        {
            restApiResourceService.AssertNotNull(nameof(restApiResourceService));
            resourceTypeEnumConverter.AssertNotNull(nameof(resourceTypeEnumConverter));
            cache.AssertNotNull(nameof(cache));

            _restApiResourceService    = restApiResourceService;
            _resourceTypeEnumConverter = resourceTypeEnumConverter;
            _cache                     = cache;
        }

        /// <inheritdoc />
        public async Task<Uri> GetDownloadUriAsync(IResourceDescription resourceDescription)
        {
            resourceDescription.AssertNotNull(nameof(resourceDescription));
            var project = resourceDescription.Project;

            // The cache is keyed by project.Id, but the request uses project.Code; both come from
            // the same project, so one entry serves each project.
            var resourcesPresetAbsoluteUri = await _cache.GetOrCreateAsync(project.Id, async entry =>
            {
                // An absolute expiration refetches the templates ten minutes after creation,
                // however often the entry is read in between.
                entry.AbsoluteExpiration = DateTimeOffset.Now.Add(TimeSpan.FromMinutes(10));

                // ToDictionary throws if two API keys convert to the same ResourceType.
                return (await _restApiResourceService.GetResourcePresetUrlsAsync(project.Code))
                   .ToDictionary(kvp => _resourceTypeEnumConverter.FromString(kvp.Key), kvp => kvp.Value);
            });

            if (resourcesPresetAbsoluteUri.TryGetValue(resourceDescription.ResourceType, out var absoluteUriTemplate))
            {
                // For example, ResourceId "abc" and a format whose ToExtension gives ".png" yield
                // the key "abc.png".
                var resourceKey = resourceDescription.ResourceId
                                + resourceDescription.ResourceFormatType.ToExtension();

                // Replace substitutes every "{{resource}}" occurrence; a template without the
                // placeholder is used unchanged. new Uri throws UriFormatException if the result
                // is not an absolute URI.
                return new Uri(absoluteUriTemplate.Replace("{{resource}}", resourceKey));
            }

            return null;
        }
    }
}
