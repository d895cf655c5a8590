using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using Common.Http.Contract.Handler;
using Xamarin.Android.Net;

namespace ApplicationService.Android.Http.Handler
{
    /// <summary>
    /// Creates new <see cref="HttpMessageHandler"/> (<see cref="Xamarin.Android.Net.AndroidClientHandler"/>) instances.
    /// </summary>
    public class AndroidHttpMessageHandlerFactory : IHttpMessageHandlerFactory
    {
        /// <inheritdoc />
        public HttpMessageHandler Create()
        {
            // A new handler for every call; handlers are never shared by this factory.
            return new Handler();
        }

        /// <summary>
        /// The android client handler
        /// </summary>
        private class Handler : AndroidClientHandler
        {
        }
    }
}
