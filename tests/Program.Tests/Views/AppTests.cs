using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.ViewActivator;
using Autofac;
using Autofac.Core;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Moq;
using Presentation.Contract.Manager;
using Program.Tests.Presentation;
using TalreRen.Forms;
using TalreRen.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xunit;

namespace Program.Tests.Views
{
    [Collection(nameof(InputPopupTests))]
    public class AppTests
    {
        /// <summary>Starts Forms headless with the app itself: its translations and resource dictionaries.</summary>
        internal static App StartApp()
        {
            Headless.Init();
            return new App();
        }

        [Fact]
        public void TheAppStartsOnItsLaunchScreen()
        {
            Headless.Init();

            var app = new App();

            Assert.IsType<LaunchScreenContentPage>(((NavigationPage)app.MainPage).CurrentPage);
        }

        /// <summary>
        /// Each page the ViewModule maps is made by its activator, in the scopes the app begins,
        /// over a view model the container builds (the parameters only a caller passes are mocks).
        /// </summary>
        [Fact]
        public void EachViewModulePageIsCreatedWithItsViewModelBound()
        {
            Headless.Init();
            var app = new App(new[] { new AppBootstrapperTests.PlatformModule() });
            var container = app.AppBootstrapper.Container;
            var (user, project) = (Mock.Of<IUser>(u => u.Id == "u"), Mock.Of<IProject>(p => p.Id == "p"));
            Mock.Get(container.Resolve<global::Presentation.Contract.Helper.IFileStorageHelper>()).SetReturnsDefault(System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), nameof(AppTests))).FullName);
            container.Resolve<IUserManager>().LoggedInUser = user;
            container.Resolve<IProjectManager>().CurrentProject = project;
            var scope = app.AppBootstrapper.Container.Resolve<ILifetimeScope>();
            // A caller passes what nothing registers, and the classes (not factories) no registration names, or lists of them.
            var named = scope.ComponentRegistry.Registrations.SelectMany(r => r.Services).OfType<TypedService>().Select(s => s.ServiceType).ToHashSet();
            // A view model a screen takes is one its caller made, over the caller's own values.
            bool Made(Type t) => t.IsClass && t.Name.EndsWith("ViewModel") && named.Contains(t);
            bool ByCaller(Type t) => t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && !named.Contains(t)
                || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>) && (ByCaller(t.GenericTypeArguments[0]) || Made(t.GenericTypeArguments[0]));
            ResolvedParameter caller = null;
            caller = new ResolvedParameter((p, c) => !c.IsRegistered(p.ParameterType) || ByCaller(p.ParameterType) || Made(p.ParameterType),
                (p, c) => Made(p.ParameterType) ? c.Resolve(p.ParameterType, caller) : Given(p.ParameterType));
            var failures = new List<string>();

            // The open generic pickers' pages, over one option type of the program.
            var option = typeof(global::Presentation.ViewModel.Picker.PickerViewModel<>).Assembly.GetTypes()
                .First(t => t.IsClass && !t.IsAbstract && !t.IsGenericType && typeof(global::Presentation.ViewModel.Picker.IOptionViewModel).IsAssignableFrom(t));
            var pickers = new[] { typeof(global::Presentation.ViewModel.Picker.PickerViewModel<>), typeof(global::Presentation.ViewModel.Picker.PickerWithBarcodeScanningViewModel<>),
                typeof(global::Presentation.ViewModel.Picker.MultiPickerViewModel<>), typeof(global::Presentation.ViewModel.Picker.GroupedPickerViewModel<>) }
                .Select(t => typeof(IViewActivator<>).MakeGenericType(t.MakeGenericType(option)));
            foreach (var activatorType in scope.ComponentRegistry.Registrations.SelectMany(r => r.Services).OfType<TypedService>()
                         .Select(s => s.ServiceType).Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IViewActivator<>)).Concat(pickers).Distinct())
            {
                var viewModelType = activatorType.GetGenericArguments()[0];
                var run = System.Threading.Tasks.Task.Run(() =>
                {
                    var viewModel = scope.Resolve(viewModelType, caller);
                    var activator = (global::ApplicationService.Xamarin.Forms.View.Activator.XamarinPageViewActivator)scope.Resolve(activatorType);
                    activatorType.GetMethod("Activate").Invoke(activator, new[] { viewModel });
                    // A proxy page binds what it shows of the view model it is for.
                    if (!ReferenceEquals(viewModel, activator.Page.BindingContext)
                        && !ReferenceEquals(viewModel, typeof(ReactiveUI.IViewFor<>).MakeGenericType(viewModelType).GetProperty("ViewModel").GetValue(activator.Page)))
                        failures.Add($"{viewModelType.Name}: not bound");
                });
                try
                {
                    if (!run.Wait(5000))
                        failures.Add($"{viewModelType.Name}: hangs");
                }
                catch (Exception e)
                {
                    var x = e;
                    while (x.InnerException != null)
                        x = x.InnerException;
                    failures.Add($"{viewModelType.Name}: {x.GetType().Name} {x.Message.Split('\n')[0]}");
                }
            }

            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }

        /// <summary>What a caller passes where a parameter names a wider interface (a link field's parent and template).</summary>
        private static readonly Dictionary<Type, Type> Passed = new Dictionary<Type, Type>
        {
            [typeof(global::Business.Contract.Model.IEntity)] = typeof(global::Business.Contract.Model.Issue.IIssue),
            [typeof(global::Presentation.ViewModel.LinkField.ILinkFieldTemplate)] = typeof(global::Presentation.ViewModel.LinkField.ILinkFieldTemplate<global::Business.Contract.Model.Issue.Field.IIssueFieldTemplate>)
        };

        /// <summary>
        /// An interface only a caller passes: each member answers, once, with a value made as for a
        /// parameter (a finished task of one for a task), not null, as the caller's own object would.
        /// </summary>
        public class Caller : DispatchProxy
        {
            private readonly Dictionary<MethodInfo, object> _answers = new Dictionary<MethodInfo, object>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                var type = method.ReturnType;
                lock (_answers)
                    return _answers.TryGetValue(method, out var answer) ? answer : _answers[method] =
                        type == typeof(void) ? null : type == typeof(Task) ? Task.CompletedTask
                        : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>)
                            ? typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type.GenericTypeArguments).Invoke(null, new[] { Given(type.GenericTypeArguments[0]) })
                        : Given(type);
            }
        }

        private static object Given(Type type)
        {
            var generic = type.IsGenericType ? type.GetGenericTypeDefinition() : null;
            var argument = generic != null ? type.GenericTypeArguments[0] : null;
            if (generic == typeof(IObservable<>) || generic == typeof(IObserver<>))
                return Activator.CreateInstance(typeof(System.Reactive.Subjects.Subject<>).MakeGenericType(argument));
            if (generic == typeof(System.Collections.ObjectModel.ReadOnlyObservableCollection<>))
                return Activator.CreateInstance(type, Activator.CreateInstance(typeof(System.Collections.ObjectModel.ObservableCollection<>).MakeGenericType(argument)));
            if (generic == typeof(IEnumerable<>))
                return Array.CreateInstance(argument, 0);
            if (type.IsInterface)
                return DispatchProxy.Create(Passed.TryGetValue(type, out var passed) ? passed : type, typeof(Caller));
            if (type == typeof(string))
                return "p";
            if (type.IsValueType)
                return Activator.CreateInstance(type);
            // A class only a caller passes (a wrapper, an options object): made from its widest constructor.
            var constructor = type.IsAbstract || typeof(Delegate).IsAssignableFrom(type) ? null
                : type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            return constructor?.Invoke(constructor.GetParameters().Select(p => Given(p.ParameterType)).ToArray());
        }
    }
}
