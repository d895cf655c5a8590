/*
 * Defines service lookup that either throws or, in the Try forms, returns false when a service
 * cannot be resolved.
 */
using System;

namespace Common.IoC.Contract;

/// <summary>
/// Resolves registered services.
/// </summary>
public interface IContainer
{
    T Resolve<T>() where T : class;

    object Resolve(Type type);

    bool TryResolve<T>(out T instance) where T : class;

    bool TryResolve(Type type, out object instance);
}
