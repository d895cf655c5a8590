/*
 * Adapts an Autofac component context to the library's own IContainer, forwarding each resolve and
 * try-resolve call unchanged to the wrapped context so callers never touch Autofac types.
 */
using System;
using Autofac;
using Common.IoC.Contract;
using IContainer = Common.IoC.Contract.IContainer;

namespace Common.IoC.AutoFAC;

public class AutofacComponentContextContainerAdapter : IContainer
{
    /// <summary>
    /// Resolve lets Autofac's exceptions through, while the TryResolve overloads report an
    /// unregistered service as false.
    /// </summary>
    private readonly IComponentContext _context;

    public AutofacComponentContextContainerAdapter(IComponentContext container)
    {
        _context = container;
    }

    public T Resolve<T>() where T : class
    {
        return _context.Resolve<T>();
    }

    public object Resolve(Type type)
    {
        return _context.Resolve(type);
    }

    public bool TryResolve<T>(out T instance) where T : class
    {
        return _context.TryResolve(out instance);
    }

    public bool TryResolve(Type type, out object instance)
    {
        return _context.TryResolve(type, out instance);
    }
}
