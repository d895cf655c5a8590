/*
 * Translates the library's registration calls into registrations on one Autofac ContainerBuilder
 * supplied by the caller, so every registration has to be made before that builder is built. The
 * Singleton flag maps to SingleInstance, and any other value keeps Autofac's default of a new
 * instance per resolve. Factory registrations hand user code an
 * AutofacComponentContextContainerAdapter rather than Autofac's own context.
 */
using System;
using Autofac;
using Common.IoC.Contract;
using IContainer = Common.IoC.Contract.IContainer;

namespace Common.IoC.AutoFAC;

public class AutofacRegistrationRegistry : IComplexRegistrationRegistry
{
    private readonly ContainerBuilder _containerBuilder;

    public AutofacRegistrationRegistry(ContainerBuilder containerBuilder)
    {
        _containerBuilder = containerBuilder;
    }

    public ContainerBuilder ContainerBuilder => _containerBuilder;

    public void RegisterComplex<T>(Action<T> containerBuilderConfiguration)
    {
        // Only configurations typed for ContainerBuilder are run; an action for any other builder
        // type falls through to the throw, which lets the composite registry skip this registry.
        if (containerBuilderConfiguration is Action<ContainerBuilder> config)
        {
            config.Invoke(ContainerBuilder);
            return;
        }

        throw new Exception();
    }

    public void RegisterInstance<TService, TImplementation>(TImplementation instance)
        where TService : class
        where TImplementation : class, TService
    {
        _containerBuilder.RegisterInstance<TService>(instance);
    }

    public void RegisterType<TService, TImplementation>(
        RegistrationType registrationType = RegistrationType.Dependency) where TService : class
        where TImplementation : class, TService
    {
        var registration = _containerBuilder
            .RegisterType<TImplementation>()
            .As<TService>();

        // HasFlag means any value that includes the Singleton bit yields one shared instance.
        if (registrationType.HasFlag(RegistrationType.Singleton))
        {
            registration.SingleInstance();
        }
    }

    public void RegisterDecorator<TService, TDecorator>(
        RegistrationType registrationType = RegistrationType.Dependency)
        where TService : class
        where TDecorator : class, TService
    {
        _containerBuilder
            .RegisterDecorator<TService>(
                (ctx, p, instance) =>
                {
                    // The decorated instance is passed as a typed parameter, so TDecorator's
                    // constructor argument of type TService receives it; TDecorator itself must be
                    // resolvable from the container.
                    var decorator = ctx.Resolve<TDecorator>(TypedParameter.From(instance));

                    return decorator;
                });
    }

    public void RegisterType<TImplementation>(RegistrationType registrationType = RegistrationType.Dependency)
        where TImplementation : class
    {
        var registration = _containerBuilder
            .RegisterType<TImplementation>();

        if (registrationType.HasFlag(RegistrationType.Singleton))
        {
            registration.SingleInstance();
        }
    }

    public void Register<TService>(Func<IContainer, TService> factory,
        RegistrationType registrationType = RegistrationType.Dependency)
        where TService : class
    {
        var registration = _containerBuilder
            .Register(c =>
            {
                // The factory sees the library's IContainer, built over the IComponentContext
                // resolved from c; a null factory makes the registration yield null.
                var container = new AutofacComponentContextContainerAdapter(c.Resolve<IComponentContext>());

                return factory?.Invoke(container);
            });

        if (registrationType.HasFlag(RegistrationType.Singleton))
        {
            registration.SingleInstance();
        }
    }
}
