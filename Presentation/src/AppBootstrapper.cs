using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Autofac;
using Autofac.Core;
using Autofac.Core.Lifetime;
using Autofac.Core.Registration;
using Autofac.Core.Resolving.Pipeline;
using Business.Contract.Model.User;
using Business.Contract.Service.DataMigration;
using Business.Contract.Service.User;
using Common.Contract.Logger;
using Common.IoC.AutoFAC;
using Common.IoC.Contract;
using Common.Logger;
using Presentation.Contract.Manager;
using Presentation.Contract.Initializer;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Announcement;
using Presentation.Module;
using Presentation.ViewModel.Authentication;
using Presentation.ViewModel.DataMigration;
using Presentation.ViewModel.Onboarding;
using Presentation.ViewModel.Project;
using ApplicationService.Contract.Navigation;
using ReactiveUI;
using IContainer = Common.IoC.Contract.IContainer;

namespace Presentation
{
    public partial class AppBootstrapper
    {
        private IContainer _container;
        private ISharingLifetimeScope _scope;
        private readonly SerialDisposable _initializationSerialDisposable;
        private readonly SerialDisposable _userScopeSerialDisposable = new SerialDisposable();
        private readonly SerialDisposable _projectScopeSerialDisposable = new SerialDisposable();

        private readonly Autofac.Module[] _modules = {
            new BusinessModule(),
            new CommonModule(),
            new CommonLoggerModule(),
            new CommonHttpModule(),
            new ApplicationServiceModule(),
            new PresentationModule(),
            new PresentationViewModelModule()
        };

        public AppBootstrapper()
        {
            _initializationSerialDisposable = new SerialDisposable();
        }

        public IContainer Container => _container;

        public IContainer InitIoc(IEnumerable<Autofac.Module> platformSpecificModule)
        {
            var containerBuilder = new ContainerBuilder();
            // Registers this bootstrapper instance itself, so components can resolve the same
            // object that built the container.
            containerBuilder.Register(c => this);
            // The lambda reads Container at resolve time, not now; it stays null until _container
            // is assigned below, so resolving IContainer during Build would yield null.
            containerBuilder.Register<IContainer>(c => Container);
            // Shared modules come first and platform modules after, so with Autofac's
            // last-registration-wins rule a platform module can override a shared service.
            foreach (var module in _modules.Concat(platformSpecificModule))
                containerBuilder.RegisterModule(module);
            containerBuilder.RegisterServiceMiddlewareSource(new CurrentScopeMiddleware(this));

            // The app-wide scope the registrations of ContainerLifetime.App live in.
            var appScope = containerBuilder.Build().BeginLifetimeScope(ContainerLifetime.App);
            _container = new AutofacComponentContextContainerAdapter(_scope = (ISharingLifetimeScope)appScope);
            BeginScopes(appScope);
            return _container;
        }

        /// <summary>
        /// Begins the User scope when a user signs in and ends it at sign-out, and within it a
        /// Project scope for each opened project, ended when the project closes. Container follows
        /// the innermost scope begun.
        /// </summary>
        private void BeginScopes(ILifetimeScope appScope)
        {
            ILifetimeScope userScope = null;
            appScope.Resolve<IUserManager>().WhenAnyValue(m => m.LoggedInUser).Select(u => u != null).DistinctUntilChanged()
                .Subscribe(signedIn =>
                {
                    _projectScopeSerialDisposable.Disposable = null;
                    _userScopeSerialDisposable.Disposable = userScope = signedIn ? appScope.BeginLifetimeScope(ContainerLifetime.User) : null;
                    _container = new AutofacComponentContextContainerAdapter(_scope = (ISharingLifetimeScope)(userScope ?? appScope));
                });
            appScope.Resolve<IProjectManager>().WhenAnyValue(m => m.CurrentProject)
                .Subscribe(project =>
                {
                    var projectScope = project == null || userScope == null ? null : userScope.BeginLifetimeScope(ContainerLifetime.Project);
                    _projectScopeSerialDisposable.Disposable = projectScope;
                    _container = new AutofacComponentContextContainerAdapter(_scope = (ISharingLifetimeScope)(projectScope ?? userScope ?? appScope));
                });
        }

        /// <summary>
        /// Serves a request made in the container's root (a singleton's Func, Lazy or component
        /// context) for a registration of a tagged scope in the innermost scope begun, the one
        /// Container follows: the root sees none of the scopes begun under it.
        /// </summary>
        private class CurrentScopeMiddleware : IServiceMiddlewareSource, IResolveMiddleware
        {
            private readonly AppBootstrapper _bootstrapper;

            public CurrentScopeMiddleware(AppBootstrapper bootstrapper)
            {
                _bootstrapper = bootstrapper;
            }

            public PipelinePhase Phase => PipelinePhase.ResolveRequestStart;

            public void ProvideMiddleware(Service service, IComponentRegistryServices availableServices, IResolvePipelineBuilder pipelineBuilder)
            {
                pipelineBuilder.Use(this);
            }

            public void Execute(ResolveRequestContext context, Action<ResolveRequestContext> next)
            {
                if (context.ActivationScope.Tag == LifetimeScope.RootTag && context.Registration.Lifetime is MatchingScopeLifetime)
                    context.ChangeScope(_bootstrapper._scope);
                next(context);
            }
        }

        /// <summary>
        /// Requires InitIoc to have run first; the platform action receives the built container
        /// before InitApp starts.
        /// </summary>
        public void Init(
            Action<IContainer>
                initPlatformSpecificAppAction = null)
        {
            initPlatformSpecificAppAction?.Invoke(Container);
            InitApp();
        }

        /// <summary>
        /// Runs every registered app initializer; disposing the bootstrapper's initialization
        /// handle undoes them all.
        /// </summary>
        private void InitApp()
        {
            _initializationSerialDisposable.Disposable = new CompositeDisposable(
                Container.Resolve<IEnumerable<IAppInitializer>>().Select(i => i.Init()));
        }

        public void NavigateToFirstPage()
        {
            // Runs off the caller's thread and is not awaited, so an exception inside is
            // unobserved and navigation happens asynchronously.
            _ = Task.Run(async () =>
            {
                // Data kept by an older version of the app is migrated first, its page shown
                // meanwhile.
                var dataMigrationService = Container.Resolve<IDataMigrationService>();
                if (dataMigrationService.NeedMigration)
                {
                    await Container.Resolve<INavigationService>().NavigateToAsync(Container.Resolve<Func<DataMigrationViewModel>>(), true);
                    await dataMigrationService.MigrateDataAsync();
                }

                var announcementService = Container.Resolve<IAppAnnouncementService>();
                // The announcement is consumed by this read, so it affects only the first launch
                // after it was set.
                var loginAction = await announcementService.GetAndRemoveAppAnnouncementAsync();
                switch (loginAction)
                {
                    case AppAnnouncement.Default:
                        break;
                    case AppAnnouncement.UserRegistered:
                        // After registration the cached user id is cleared, which makes the check
                        // below route to the login page.
                        await Container.Resolve<IUserService>().MarkUserAsLastLoggedInUserAsync(null);
                        break;
                }

                // The review replaces the launch screen and returns once the list is closed, so
                // the first page comes after it; acknowledged announcements are not shown again.
                if (await announcementService.ShouldReviewAnnouncementsAsync())
                    await announcementService.ReviewAnnouncementsAsync();

                var userService = Container.Resolve<IUserService>();
                var user = await userService.GetLastLoggedInUserAsync();
                var navigationService = Container.Resolve<INavigationService>();
                // A cached user with a null or empty Id counts as signed out.
                if (user == null || string.IsNullOrEmpty(user.Id))
                {
                    // A signed-out user starts on onboarding when the platform has features to
                    // show; its login leads on to the company URL page.
                    if (Container.Resolve<IOnboardingFeatureProvider>().OnboardingFeatures.Any())
                        await navigationService.NavigateToAsync(Container.Resolve<Func<OnboardingViewModel>>(), true);
                    else
                        await navigationService.NavigateToAsync(Container.Resolve<Func<AuthenticationCompanyUrlViewModel>>(), true);
                }
                else
                {
                    // Made current again as sign-in does, which begins the User scope the list needs.
                    await userService.MarkUserAsLastLoggedInUserAsync(user);
                    await navigationService.NavigateToAsync(Container.Resolve<Func<ProjectListViewModel>>(), true);
                }
            });
        }
    }
}
