/*
 * Supplies the base Refit factory with settings that serialize request and response bodies as JSON
 * through System.Text.Json, with ResourceType values read and written as strings by
 * ResourceTypeEnumConverter.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using Refit;
using TalreRen.RDrive.Synchronization.Extension.Converter.EnumConverter;
using TalreRen.RDrive.Synchronization.Implementation.Converter.EnumConverter;

namespace TalreRen.RDrive.Synchronization.Implementation.API
{
    /// <summary>
    /// Represents an <see cref="BaseRefitRestAPIServiceFactory"/> and uses JSON for serialization.
    /// </summary>
    internal class RefitJsonRestAPIServiceFactory : BaseRefitRestAPIServiceFactory
    {
        public RefitJsonRestAPIServiceFactory(Func<HttpClient> authenticatedClientFactory)
            : base(authenticatedClientFactory)
        {
            // Nothing is built until the base Create first reads RefitSettings.Value; the
            // serializer and its converter are then created once and shared by every service this
            // factory creates.
            RefitSettings = new Lazy<RefitSettings>(() => new RefitSettings
            {
                ContentSerializer = new SystemTextJsonContentSerializer(
                    new JsonSerializerOptions
                    {
                        Converters =
                        {
                            new ResourceTypeEnumConverter().ToJsonConverter(),
                        },
                    }),
            });
        }

        /// <inheritdoc cref="BaseRefitRestAPIServiceFactory.RefitSettings"/>
        protected override Lazy<RefitSettings> RefitSettings { get; }
    }
}
