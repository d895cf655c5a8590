using System;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using MessagePack;
using Refit;
using TalreRen.RDrive.Synchronization.Contract.API;
using TalreRen.RDrive.Synchronization.Extension;
using TalreRen.RDrive.Synchronization.Extension.Converter.EnumConverter;
using TalreRen.RDrive.Synchronization.Implementation.Converter.EnumConverter;
using Microsoft.CodeAnalysis;

namespace TalreRen.RDrive.Synchronization.Implementation.API
{
    /// <summary>
    /// Represents an <see cref="IAPIServiceFactory"/> based on Refit. https://github.com/reactiveui/refit
    /// </summary>
    internal abstract class BaseRefitRestAPIServiceFactory : IAPIServiceFactory
    {
        /// <summary>
        /// Called once per created service, so each service gets its own HttpClient.
        /// </summary>
        private readonly Func<HttpClient> _authenticatedClientFactory;

        /// <summary>
        /// Gets the refit settings.
        /// </summary>
        protected abstract Lazy<RefitSettings> RefitSettings { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseRefitRestAPIServiceFactory"/> class.
        /// </summary>
        /// <param name="authenticatedClientFactory">The authenticated client factory.</param>
        protected BaseRefitRestAPIServiceFactory(Func<HttpClient> authenticatedClientFactory)
        {
            // Rejects a null factory here, since it is only invoked later, in Create.
            authenticatedClientFactory.AssertNotNull(nameof(authenticatedClientFactory));
            _authenticatedClientFactory = authenticatedClientFactory;
        }

        /// <summary>
        /// Creates a service based on the given interface.
        /// </summary>
        public TService Create<TService>()
        {
            // Settings are built lazily on first use and then shared by every service this factory
            // creates.
            return RestService.For<TService>(_authenticatedClientFactory(), RefitSettings.Value);
        }
    }
}
