/*
 * Checks the container layer over Autofac. Build sends registrations through
 * AutofacRegistrationRegistry onto a ContainerBuilder, then builds it and wraps the result as the
 * common IContainer, so all registration must happen before Build. The tests cover a composite
 * that resolves from the first container able to do so, singleton and dependency lifetimes,
 * decorators and factory registrations, and a composite registry. That registry sends every call
 * to all its registries and reports failures together. FailingRegistry shows how the composite
 * behaves when one of its registries throws.
 */
using System;
using Autofac;
using Common.IoC;
using Common.IoC.AutoFAC;
using Common.IoC.Contract;
using Xunit;
using IContainer = Common.IoC.Contract.IContainer;

namespace Program.Tests.Common.IoC
{
    public class CommonIoCTests
    {
        private interface IGreeter
        {
            string Greet();
        }

        private class Greeter : IGreeter
        {
            public string Greet() => "hello";
        }

        /// <summary>
        /// Decorator that returns its inner greeting in upper case.
        /// </summary>
        private class ShoutingGreeter : IGreeter
        {
            private readonly IGreeter _inner;

            public ShoutingGreeter(IGreeter inner)
            {
                _inner = inner;
            }

            public string Greet() => _inner.Greet().ToUpperInvariant();
        }

        /// <summary>
        /// Its constructor needs a string, which no container here can supply unless the card is
        /// registered through a factory or as an instance.
        /// </summary>
        private class GreetingCard
        {
            public GreetingCard(string text)
            {
                Text = text;
            }

            public string Text { get; }
        }

        private static IContainer Build(Action<AutofacRegistrationRegistry> register)
        {
            var builder = new ContainerBuilder();
            register(new AutofacRegistrationRegistry(builder));
            return new AutofacComponentContextContainerAdapter(builder.Build());
        }

        [Fact]
        public void CompositeContainerTakesTheFirstContainerThatResolvesAndSkipsFailingOnes()
        {
            var first = new Greeter();
            var second = new Greeter();
            // The first container has no registrations; the second and third both register
            // IGreeter with different instances.
            var composite = new BenchmarkCompositeContainer(new RecordingLogger(), new[]
            {
                Build(r => { }),
                Build(r => r.RegisterInstance<IGreeter, Greeter>(first)),
                Build(r => r.RegisterInstance<IGreeter, Greeter>(second)),
            });

            // The empty container is skipped and the second container's instance wins over the
            // third's.
            Assert.Same(first, composite.Resolve<IGreeter>());
            Assert.Same(first, composite.Resolve(typeof(IGreeter)));
            Assert.True(composite.TryResolve(out IGreeter tried));
            Assert.Same(first, tried);
            // No container knows GreetingCard, so Resolve returns null instead of throwing and
            // TryResolve returns false.
            Assert.Null(composite.Resolve<GreetingCard>());
            Assert.False(composite.TryResolve(out GreetingCard _));
        }

        [Fact]
        public void AutofacRegistrySharesOneInstanceOnlyForSingletons()
        {
            var container = Build(r =>
            {
                r.RegisterType<Greeter>(RegistrationType.Singleton);
                r.RegisterType<IGreeter, Greeter>(RegistrationType.Dependency);
            });

            // A Singleton registration gives the same instance on every resolve.
            Assert.Same(container.Resolve<Greeter>(), container.Resolve<Greeter>());
            // A Dependency registration gives a new instance on every resolve.
            Assert.NotSame(container.Resolve<IGreeter>(), container.Resolve<IGreeter>());
        }

        [Fact]
        public void AutofacRegistryAppliesDecoratorsAndHandsFactoriesTheContainer()
        {
            var container = Build(r =>
            {
                r.RegisterType<IGreeter, Greeter>(RegistrationType.Dependency);
                // ShoutingGreeter is registered as itself; the decorator registration then wraps
                // IGreeter, so resolving IGreeter gives a ShoutingGreeter around a Greeter.
                r.RegisterType<ShoutingGreeter>();
                r.RegisterDecorator<IGreeter, ShoutingGreeter>(RegistrationType.Dependency);
                // The factory receives the container, so its IGreeter is the decorated one and the
                // card text is "HELLO".
                r.Register(c => new GreetingCard(c.Resolve<IGreeter>().Greet()));
            });

            Assert.Equal("HELLO", container.Resolve<IGreeter>().Greet());
            Assert.Equal("HELLO", container.Resolve<GreetingCard>().Text);
        }

        [Fact]
        public void CompositeRegistryReachesEveryRegistryAndReportsFailuresTogether()
        {
            var firstBuilder = new ContainerBuilder();
            var secondBuilder = new ContainerBuilder();
            // The middle registry throws from every member, and the two Autofac registries on
            // either side must still receive every call.
            var composite = new CompositeComplexRegistrationRegistry(new IComplexRegistrationRegistry[]
            {
                new AutofacRegistrationRegistry(firstBuilder),
                new FailingRegistry(),
                new AutofacRegistrationRegistry(secondBuilder),
            });

            // A builder type no registry knows is skipped silently.
            composite.RegisterComplex<GreetingCard>(card => { });
            // No exception is expected here, although FailingRegistry throws from RegisterComplex;
            // both Autofac builders receive the card instance.
            composite.RegisterComplex<ContainerBuilder>(builder => builder.RegisterInstance(new GreetingCard("complex")));
            // The middle registry's failure is gathered into an AggregateException, and the
            // registries after it are still reached.
            var failure = Assert.Throws<AggregateException>(() => composite.RegisterType<IGreeter, Greeter>(RegistrationType.Dependency));

            // The aggregate holds exactly one exception, the one from FailingRegistry.
            Assert.IsType<NotSupportedException>(Assert.Single(failure.InnerExceptions));
            // Both builders received both registrations despite the failure between them.
            foreach (var container in new[] { firstBuilder.Build(), secondBuilder.Build() })
            {
                Assert.Equal("complex", container.Resolve<GreetingCard>().Text);
                Assert.Equal("hello", container.Resolve<IGreeter>().Greet());
            }
        }

        /// <summary>
        /// Throws NotSupportedException from every member.
        /// </summary>
        private class FailingRegistry : IComplexRegistrationRegistry
        {
            public void RegisterComplex<TContainerBuilder>(Action<TContainerBuilder> containerBuilderConfiguration) => throw new NotSupportedException();

            public void RegisterType<TImplementation>(RegistrationType registrationType = RegistrationType.Dependency) where TImplementation : class => throw new NotSupportedException();

            public void RegisterType<TService, TImplementation>(RegistrationType registrationType) where TService : class where TImplementation : class, TService => throw new NotSupportedException();

            public void RegisterDecorator<TService, TDecorator>(RegistrationType registrationType) where TService : class where TDecorator : class, TService => throw new NotSupportedException();

            public void RegisterInstance<TService, TImplementation>(TImplementation instance) where TService : class where TImplementation : class, TService => throw new NotSupportedException();

            public void Register<TService>(Func<IContainer, TService> factory, RegistrationType registrationType = RegistrationType.Dependency) where TService : class => throw new NotSupportedException();
        }
    }
}
