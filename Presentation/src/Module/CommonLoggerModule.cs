/*
 * Builds the logging pipeline. Provider classes each supply a logger into one shared composite,
 * which sits behind a single async logger. LoggerFactory creates per-name loggers that forward to
 * that async logger and format every line. A decorator then wraps each named logger. For every
 * component registration, a pipeline step supplies ILogger constructor parameters from
 * ILoggerService, named after the class being built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.Core;
using Autofac.Core.Registration;
using Autofac.Core.Resolving.Pipeline;
using Common.Contract.Logger;
using Common.Extension;
using Common.Logger;
using Presentation.Contract.Provider;
using Presentation.Implementation.Common;
using Presentation.Implementation.Presentation.Provider.Logger;
using LoggerFactory = Presentation.Implementation.Common.LoggerService.LoggerFactory;

namespace Presentation.Module
{
    public partial class CommonLoggerModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterType<LoggerService>().As<ILoggerService>().SingleInstance();

            // FileLogger is exposed both as ILogProvider and as itself, and SingleInstance makes
            // both services share one object.
            builder.RegisterType<FileLogger>().As<ILogProvider>().AsSelf().SingleInstance();
            builder.RegisterType<BufferLogger>().SingleInstance();
            builder.RegisterType<CompositeLogger>();
            builder.RegisterType<ConsoleLogger>();
            builder.RegisterType<AsyncLogger>();
            builder.RegisterType<FormattedLogger>();

            // All three providers share one service type, so the IEnumerable resolve below returns
            // each of them.
            builder.RegisterType<BufferLoggerCompositeLoggerProvider>().As<ICompositeLoggerProvider>();
            builder.RegisterType<ConsoleLoggerCompositeLoggerProvider>().As<ICompositeLoggerProvider>();
            builder.RegisterType<FileLoggerCompositeLoggerProvider>().As<ICompositeLoggerProvider>();

            // This registration has no lifetime set, so each LoggerFactory resolution builds a new
            // shared composite and async logger. All names produced by one factory share that
            // pair.
            builder.Register(c =>
                {
                    var compositeLoggerFactory = c.Resolve<Func<String, CompositeLogger>>();
                    var asyncLoggerFactory = c.Resolve<Func<String, ILogger, AsyncLogger>>();
                    var formattedLoggerFactory = c.Resolve<Func<ILogger, LogFormatter, FormattedLogger>>();

                    var compositeLogger = compositeLoggerFactory("compositeLogger");
                    // The async logger wraps the shared composite, so its writes reach every
                    // provider logger added in the loop below.
                    var asyncLogger = asyncLoggerFactory("asyncLogger", compositeLogger);

                    foreach (var logger in c.Resolve<IEnumerable<ICompositeLoggerProvider>>()
                        .Select(p => p.GetLogger()))
                    {
                        compositeLogger.Loggers.Add(logger);
                    }

                    return new LoggerFactory((name) =>
                    {
                        // Each name gets its own new composite, combined with the shared async
                        // logger through With.
                        var log = compositeLoggerFactory(name)
                            .With(asyncLogger);

                        // The "s" format gives a sortable timestamp. The level is upper-cased and
                        // left-aligned in five characters, so Info becomes "INFO " before the
                        // logger name and the message.
                        var formatter = new LogFormatter((logger, level, l) =>
                            $"{DateTime.Now:s} | {level.ToString().ToUpperInvariant(),-5} | {logger.Name} | {l}");

                        return formattedLoggerFactory(log, formatter);
                    });
                })
                .AsSelf();

            // The factory's Invoke method is passed instead of a built logger, so
            // LazyLoggerDecorator receives the name and a way to create the real formatted logger.
            builder.RegisterDecorator<LoggerFactory>((c, parameters, factory) =>
            {
                return new LoggerFactory((name) =>
                    new LazyLoggerDecorator(name, factory.Invoke));
            });
        }


        protected override void AttachToComponentRegistration(IComponentRegistryBuilder componentRegistry,
            IComponentRegistration registration)
        {
            // Autofac calls this for every registration in the container, not only this module's,
            // so every component gets the step at the ParameterSelection phase.
            registration.PipelineBuilding += (_, pipeline) =>
            {
                pipeline.Use(PipelinePhase.ParameterSelection, InjectLoggerParameter);
            };
        }

        /// <summary>
        /// Gives an ILogger constructor parameter a logger named after the class being built.
        /// </summary>
        private static void InjectLoggerParameter(ResolveRequestContext context, Action<ResolveRequestContext> next)
        {
            // LimitType is the concrete type being activated, so a class Foo gets a logger named
            // "Foo".
            var loggerName = context.Registration.Activator.LimitType.Name;
            // The logger is resolved only if a constructor parameter of type ILogger is actually
            // bound. The appended parameter comes after any parameters the caller passed
            // explicitly.
            context.ChangeParameters(context.Parameters.Append(new ResolvedParameter(
                (p, _) => p.ParameterType == typeof(ILogger),
                (_, c) => c.Resolve<ILoggerService>().GetLogger(loggerName))));

            // Calling next is required, because without it the resolve pipeline stops and the
            // component is never built.
            next(context);
        }
    }
}
