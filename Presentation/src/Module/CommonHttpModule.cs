/*
 * Registers the HTTP client services with Autofac: a plain client factory, response interceptors,
 * authenticated client factories, a document downloader and token managers. HttpClientFactory is
 * registered once as itself and is also exposed through a lambda that resolves it with
 * logHttpContent forced to false. The downloader gets its own client factory, resolved the same
 * way, plus fixed retry, timeout and concurrency values. Every handler factory the container hands
 * out is wrapped by a feature-preview decorator.
 */
using System.Net.Http;
using Autofac;
using Autofac.Core;
using Common.Http;
using Common.Http.Auth;
using Common.Http.Contract;
using Common.Http.Contract.Auth;
using Common.Http.Contract.Handler;
using Common.Http.Handler;
using Common.Http.Handler.Factory;
using Presentation.Implementation.Common.Http;
using IHttpClientFactory = Common.Http.Contract.IHttpClientFactory;

namespace Presentation.Module
{
    public class CommonHttpModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterType<HttpClientFactory>();

            // The override matches both the bool type and the name logHttpContent, so renaming
            // that constructor parameter stops it from applying. The concrete registration above
            // has no lifetime set, so a new factory is built here, and SingleInstance then caches
            // that first result for every IHttpClientFactory consumer.
            builder.Register(componentContext => componentContext.Resolve<HttpClientFactory>(new Parameter[]
                {
                    new ResolvedParameter(
                        (p, c) => p.ParameterType == typeof(bool) && p.Name == "logHttpContent",
                        (p, c) => false
                    )
                }))
                .As<Common.Http.Contract.IHttpClientFactory>()
                .SingleInstance();

            builder.RegisterType<HttpResponseMessageInterceptor>()
                .As<IHttpResponseMessageInterceptor>();

            builder.RegisterType<UnauthorizedHttpResponseMessageInterceptorHandler>()
                .As<IHttpResponseMessageInterceptorHandler>();

            builder.RegisterType<AuthenticatedHttpClientFactory>()
                .As<IAuthenticatedHttpClientFactory>()
                .SingleInstance();

            builder.RegisterType<AuthenticatedHttpClientHandlerFactory>()
                .AsSelf();

            // IHttpClientFactory here is the aliased contract type, not the System.Net.Http one.
            // The downloader receives a freshly resolved factory rather than the shared singleton.
            // The integers are matched by name: 3 retries, a 100000 ms (100 s) timeout and at most
            // 10 concurrent downloads.
            builder.RegisterType<ManagedDocumentDownloaderService>()
                .WithParameter(new ResolvedParameter(
                    (p, _) => p.ParameterType == typeof(IHttpClientFactory),
                    (p, c) => c.Resolve<HttpClientFactory>(new Parameter[]
                    {
                        new ResolvedParameter(
                            (pi, _) => pi.ParameterType == typeof(bool) && pi.Name == "logHttpContent",
                            (pi, _) => false
                        )
                    }))
                )
                .WithParameter(new ResolvedParameter(
                    (p, _) => p.ParameterType == typeof(int) && p.Name == "downloadMaxRetry",
                    (p, _) => 3))
                .WithParameter(new ResolvedParameter(
                    (p, _) => p.ParameterType == typeof(int) && p.Name == "downloadTimeOutMilliSeconds",
                    (p, _) => 100000))
                .WithParameter(new ResolvedParameter(
                    (p, _) => p.ParameterType == typeof(int) && p.Name == "concurentDownloadLimit",
                    (p, _) => 10))
                .As<IDocumentDownloaderService>()
                .SingleInstance();

            builder.RegisterType<BasicAccesTokenManager>()
                .As<IAccessTokenManager>()
                .SingleInstance();

            builder.RegisterType<PersistentRefreshTokenManager>()
                .As<IRefreshTokenManager>()
                .SingleInstance();

            // Each IHttpMessageHandlerFactory the container resolves is replaced by this
            // decorator, which is handed the undecorated instance.
            builder.RegisterDecorator<FeaturePreviewManagedHttpMessageHandlerFactoryDecorator,
                                      IHttpMessageHandlerFactory>();
        }
    }
}
