/*
 * Resolves a service by asking every wrapped container in turn and timing each call, returning the
 * first non-null result in enumeration order. Every container is queried even after a hit, so the
 * trace log lists how long each one took. The Resolve overloads swallow container exceptions and
 * return null when nothing resolves, while the TryResolve overloads report success if any
 * container succeeded. The timing text goes to the logger as a delegate at Trace level.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Common.Contract.Logger;
using Common.Extension;
using Common.IoC.Contract;

namespace Common.IoC;

public class BenchmarkCompositeContainer : IContainer
{
    private readonly ILogger _logger;
    private readonly IEnumerable<IContainer> _containers;

    public BenchmarkCompositeContainer(ILogger logger, IEnumerable<IContainer> containers)
    {
        _logger = logger;
        _containers = containers;
    }

    public T Resolve<T>() where T : class
    {
        var stringBuilder = new StringBuilder();
        var stopwatch = new Stopwatch();

        stringBuilder.AppendLine($"Resolving {typeof(T).Name}");

        // Stays null until some container returns an instance; ??= keeps that first one and
        // ignores later ones. Example: with containers A, B and C where A throws and B and C both
        // resolve, B's instance is returned and lines are logged for B and C only.
        T? result = null;

        foreach (var container in _containers)
        {
            stopwatch.Restart();
            T? resolved = null;
            try
            {
                resolved = container.Resolve<T>();
            }
            catch
            {
                // 하나라도 실패할경우 무시
            }

            stopwatch.Stop();
            result ??= resolved;

            if (resolved != null)
            {
                stringBuilder.AppendLine($"{container.GetType().Name} -> {stopwatch.Elapsed}");
            }
        }

        _logger.LazyLog(LogLevel.Trace, stringBuilder.ToString);

        return result;
    }

    public object? Resolve(Type type)
    {
        var stringBuilder = new StringBuilder();
        var stopwatch = new Stopwatch();

        stringBuilder.AppendLine($"Resolving {type.Name}");

        object? result = null;

        foreach (var container in _containers)
        {
            stopwatch.Restart();
            object? resolved = null;
            try
            {
                resolved = container.Resolve(type);
            }
            catch
            {
                // 하나라도 실패할 경우 무시
            }

            stopwatch.Stop();
            result ??= resolved;

            if (resolved != null)
            {
                stringBuilder.AppendLine($"{container.GetType().Name} -> {stopwatch.Elapsed}");
            }
        }

        _logger.LazyLog(LogLevel.Trace, stringBuilder.ToString);

        // Returns null, not an exception, when every container failed or the container list is
        // empty.
        return result;
    }

    public bool TryResolve<T>(out T? instance) where T : class
    {
        var stringBuilder = new StringBuilder();
        var stopwatch = new Stopwatch();

        stringBuilder.AppendLine($"Resolving {typeof(T).Name}");

        T? result = null;
        var success = false;

        foreach (var container in _containers)
        {
            stopwatch.Restart();
            // Using |= accumulates success across all containers, so one success is enough; unlike
            // Resolve, an exception from a container's TryResolve is not caught here and stops the
            // loop.
            success |= container.TryResolve(out T? tInstance);
            stopwatch.Stop();
            result ??= tInstance;

            // This line is written for every container, including ones that failed to resolve.
            stringBuilder.AppendLine($"{container.GetType().Name} -> {stopwatch.Elapsed}");
        }

        _logger.LazyLog(LogLevel.Trace, stringBuilder.ToString);

        instance = result;
        return success;
    }

    public bool TryResolve(Type type, out object? instance)
    {
        var stringBuilder = new StringBuilder();
        var stopwatch = new Stopwatch();

        stringBuilder.AppendLine($"Resolving {type.Name}");

        object? result = null;
        var success = false;

        foreach (var container in _containers)
        {
            stopwatch.Restart();
            success |= container.TryResolve(type, out object? tInstance);
            stopwatch.Stop();
            result ??= tInstance;

            stringBuilder.AppendLine($"{container.GetType().Name} -> {stopwatch.Elapsed}");
        }

        _logger.LazyLog(LogLevel.Trace, stringBuilder.ToString);

        instance = result;
        return success;
    }
}
