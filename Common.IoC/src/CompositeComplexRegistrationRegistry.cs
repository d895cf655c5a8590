/*
 * Fans each registration call out to every wrapped registry, so one call registers a service in
 * several container builders at once. Every registry is attempted even when an earlier one throws;
 * the failures are collected and rethrown together as one AggregateException after the loop, so
 * the registries that succeeded keep their registration. RegisterComplex differs: it discards
 * failures silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.IoC.Contract;

namespace Common.IoC;

public class CompositeComplexRegistrationRegistry : IComplexRegistrationRegistry
{
    private readonly IEnumerable<IComplexRegistrationRegistry> _registries;

    public CompositeComplexRegistrationRegistry(IEnumerable<IComplexRegistrationRegistry> registries)
    {
        _registries = registries;
    }

    public void RegisterComplex<TContainerBuilder>(Action<TContainerBuilder> containerBuilderConfiguration)
    {
        // A configuration is typed for one builder type, and a registry for another builder may
        // throw, as the Autofac registry does; ignoring those throws lets it reach the matching
        // registry without failing the call. If no registry accepts it, the configuration silently
        // does nothing.
        foreach (var registry in _registries)
        {
            try
            {
                registry.RegisterComplex(containerBuilderConfiguration);
            }
            catch { }
        }
    }

    public void RegisterType<TImplementation>(RegistrationType registrationType = RegistrationType.Dependency) where TImplementation : class
    {
        // Example: with three registries where only the second throws, the first and third hold
        // the registration and the caller gets an AggregateException with one inner exception.
        var exceptions = new List<Exception>();
        foreach (var registry in _registries)
        {
            try
            {
                registry.RegisterType<TImplementation>(registrationType);
            }
            catch (Exception ex)
            {
                exceptions.Add(ex);
            }
        }

        // Thrown only after the loop, so a failing registry cannot keep later registries from
        // being registered.
        if (exceptions.Any())
        {
            throw new AggregateException(exceptions);
        }
    }

    public void RegisterDecorator<TService, TDecorator>(RegistrationType registrationType) where TService : class where TDecorator : class, TService
    {
        var exceptions = new List<Exception>();
        foreach (var registry in _registries)
        {
            try
            {
                registry.RegisterDecorator<TService, TDecorator>(registrationType);
            }
            catch (Exception ex)
            {
                exceptions.Add(ex);
            }
        }

        if (exceptions.Any())
        {
            throw new AggregateException(exceptions);
        }
    }

    public void RegisterInstance<TService, TImplementation>(TImplementation instance) where TService : class where TImplementation : class, TService
    {
        var exceptions = new List<Exception>();
        foreach (var registry in _registries)
        {
            try
            {
                registry.RegisterInstance<TService, TImplementation>(instance);
            }
            catch (Exception ex)
            {
                exceptions.Add(ex);
            }
        }

        if (exceptions.Any())
        {
            throw new AggregateException(exceptions);
        }
    }

    public void RegisterType<TService, TImplementation>(RegistrationType registrationType) where TService : class where TImplementation : class, TService
    {
        var exceptions = new List<Exception>();
        foreach (var registry in _registries)
        {
            try
            {
                registry.RegisterType<TService, TImplementation>(registrationType);
            }
            catch (Exception ex)
            {
                exceptions.Add(ex);
            }
        }

        if (exceptions.Any())
        {
            throw new AggregateException(exceptions);
        }
    }

    /// <summary>
    /// The same factory delegate is registered in every registry, so each container builds its own
    /// instances from it.
    /// </summary>
    public void Register<TService>(Func<IContainer, TService> factory, RegistrationType registrationType = RegistrationType.Dependency) where TService : class
    {
        var exceptions = new List<Exception>();
        foreach (var registry in _registries)
        {
            try
            {
                registry.Register(factory, registrationType);
            }
            catch (Exception ex)
            {
                exceptions.Add(ex);
            }
        }

        if (exceptions.Any())
        {
            throw new AggregateException(exceptions);
        }
    }
}
