/*
 * Supplies the base Refit factory with settings that encode bodies as MessagePack through
 * RefitMessagePackContentSerializer, using options passed in by the caller.
 */
using System;
using System.Net.Http;
using MessagePack;
using Refit;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.API
{
    /// <summary>
    /// Represents an <see cref="BaseRefitRestAPIServiceFactory"/> and uses MessagePack for serialization.
    /// </summary>
    internal class RefitMessagePackRestAPIServiceFactory : BaseRefitRestAPIServiceFactory
    {
        public RefitMessagePackRestAPIServiceFactory(Func<HttpClient> authenticatedClientFactory, MessagePackSerializerOptions messagePackSerializerOptions)
            : base(authenticatedClientFactory)
        {
            // The serializer itself accepts null options, but this factory requires them and
            // throws ArgumentNullException when they are missing.
            messagePackSerializerOptions.AssertNotNull(nameof(messagePackSerializerOptions));
            // Built on the first Create call and then reused by every service this factory
            // creates.
            RefitSettings = new Lazy<RefitSettings>(() => new RefitSettings
            {
                ContentSerializer = new RefitMessagePackContentSerializer(messagePackSerializerOptions),
            });
        }

        /// <inheritdoc cref="BaseRefitRestAPIServiceFactory.RefitSettings"/>
        protected override Lazy<RefitSettings> RefitSettings { get; }
    }
}
