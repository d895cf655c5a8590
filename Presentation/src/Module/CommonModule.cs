/*
 * Registers scheduler decorators and a singleton SchedulerProvider whose two IScheduler
 * constructor parameters are matched by name. The main-thread parameter gets ReactiveUI's main
 * thread scheduler, wrapped first in a buffering decorator and then in a throttling one. The
 * task-pool parameter gets ReactiveUI's task-pool scheduler unchanged. The culture helper is
 * registered as a singleton as well.
 */
using System;
using System.Reactive.Concurrency;
using Autofac;
using Autofac.Core;
using Common.Contract.Helper;
using Common.Helper;
using Common.Reactive;
using Common.Reactive.Concurrency;
using Common.Reactive.Contract.Provider;
using Presentation.Implementation.Common.Reactive.Provider;
using ReactiveUI;

namespace Presentation.Module
{
    public class CommonModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterType<BufferedSchedulerDecorator>();
            builder.RegisterType<ThrottledSchedulerDecorator>();

            builder.RegisterType<SchedulerProvider>()
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(IScheduler) &&
                              p.Name.Equals("MainThreadScheduler", StringComparison.InvariantCultureIgnoreCase),
                    (p, c) =>
                    {
                        // This runs once, when the singleton provider is built, so it captures
                        // whatever scheduler RxApp holds at that moment.
                        var mainScheduler = RxApp.MainThreadScheduler;

                        // TypedParameter matches by type alone. Constructor parameters of type
                        // IScheduler, TimeSpan and bool receive the main scheduler, 150 ms and
                        // true respectively.
                        var bufferedScheduler = c.Resolve<BufferedSchedulerDecorator>(
                            TypedParameter.From(mainScheduler),
                            TypedParameter.From(TimeSpan.FromMilliseconds(150d)),
                            TypedParameter.From(true)
                        );

                        // innerScheduler is matched by name only, ignoring case, and TimeSpan gets
                        // 5 ms. Calls therefore pass through throttle, then buffer, then the main
                        // thread.
                        return c.Resolve<ThrottledSchedulerDecorator>(
                            new ResolvedParameter(
                                (a, d) => a.Name.Equals("innerScheduler", StringComparison.InvariantCultureIgnoreCase),
                                (e, f) => bufferedScheduler),
                            TypedParameter.From(TimeSpan.FromMilliseconds(5d)));
                    }))
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(IScheduler) &&
                              p.Name.Equals("TaskPoolScheduler", StringComparison.InvariantCultureIgnoreCase),
                    (p, c) => RxApp.TaskpoolScheduler))
                .As<ISchedulerProvider>()
                .SingleInstance();

            builder.RegisterType<CultureInfoHelper>()
                .As<ICultureInfoHelper>().SingleInstance();
 
        }
    }
}
