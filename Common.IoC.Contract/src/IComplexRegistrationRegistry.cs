using System;

namespace Common.IoC.Contract;

/// <summary>
/// Registers services, and hands a container builder of its own kind to configurations that
/// need more than these registrations.
/// </summary>
public interface IComplexRegistrationRegistry
{
    void RegisterComplex<TContainerBuilder>(Action<TContainerBuilder> containerBuilderConfiguration);

    void RegisterType<TImplementation>(RegistrationType registrationType = RegistrationType.Dependency) where TImplementation : class;

    void RegisterType<TService, TImplementation>(RegistrationType registrationType) where TService : class where TImplementation : class, TService;

    void RegisterDecorator<TService, TDecorator>(RegistrationType registrationType) where TService : class where TDecorator : class, TService;

    void RegisterInstance<TService, TImplementation>(TImplementation instance) where TService : class where TImplementation : class, TService;

    void Register<TService>(Func<IContainer, TService> factory, RegistrationType registrationType = RegistrationType.Dependency) where TService : class;
}
