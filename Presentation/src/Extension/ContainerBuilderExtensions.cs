/*
 * Registers a decorator as TService whose wrapped TServiceImpl is resolved only when the decorator
 * first reads the Lazy's Value.
 */
using System;
using Autofac;
using Autofac.Builder;

namespace Presentation.Extension
{
    public static class ContainerBuilderExtensions
    {
        public static IRegistrationBuilder<TDecorator, SimpleActivatorData, SingleRegistrationStyle> RegisterLazyDecorator<TService, TServiceImpl, TDecorator>(
            this ContainerBuilder builder,
            Func<Lazy<TService>, TDecorator> decoratorFactory
        )
            where TServiceImpl : TService
            where TDecorator : TService
        {
            return builder.Register(c =>
                {
                    // Resolving IComponentContext yields a context still valid when the Lazy runs
                    // later, unlike the temporary c passed to this delegate.
                    var context = c.Resolve<IComponentContext>();

                    return decoratorFactory(new Lazy<TService>(() => context.Resolve<TServiceImpl>()));
                }
            ).As<TService>();
        }
    }
}
