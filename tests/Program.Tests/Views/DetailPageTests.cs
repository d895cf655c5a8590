using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View.Activator;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Process.Detail;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Forms.View.Issue.Detail;
using TalreRen.Forms.View.Process.Detail;
using TalreRen.Toolkit.XF.Controls.Menu;
using TalreRen.Toolkit.XF.Resources.i18n;
using MenuItem = TalreRen.Toolkit.XF.Controls.Menu.MenuItem;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xamarin.Forms.Xaml;
using Xunit;

namespace Program.Tests.Views
{
    [Collection(nameof(InputPopupTests))]
    public class DetailPageTests
    {
        /// <summary>
        /// Builds a view model from the objects given and, for the rest of its parameters, stand-ins
        /// whose interface-typed members answer with further stand-ins, and delegates that return nothing.
        /// </summary>
        private static T New<T>(params object[] given)
        {
            var constructor = typeof(T).GetConstructors()[0];
            // For each parameter, the first object that fits the type wins, checked in order: the
            // given objects, then the logger, then the scheduler. Any parameter still unfilled is
            // built by Arg.
            return (T)constructor.Invoke(constructor.GetParameters().Select(p => given.Append(new RecordingLogger()).Append(new ImmediateSchedulerProvider())
                .FirstOrDefault(p.ParameterType.IsInstanceOfType) ?? Arg(p.ParameterType)).ToArray());
        }

        private static object Arg(Type type)
        {
            // A delegate becomes a compiled lambda that ignores its arguments and returns the
            // default of its return type, for example 0 for Func<int> or null for Func<string>.
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                var invoke = type.GetMethod("Invoke");
                return Expression.Lambda(type, Expression.Default(invoke.ReturnType), invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType))).Compile();
            }
            // Parameters typed as classes or structs other than delegates get null.
            if (!type.IsInterface)
                return null;
            // Stub<> is created by reflection, because the type is only known at run time.
            var stub = typeof(Stub<>).MakeGenericType(type).GetMethod("Create").Invoke(null, null);
            var on = (Dictionary<string, Func<object[], object>>)stub.GetType().GetProperty("On").GetValue(stub);
            // Inherited interfaces are included; only methods returning a non-generic interface
            // get an answer here.
            foreach (var method in type.GetInterfaces().Append(type).SelectMany(i => i.GetMethods()).Where(m => m.ReturnType.IsInterface && !m.ReturnType.IsGenericType))
            {
                object made = null;
                // Built on the first call and reused afterwards, which keeps self-returning
                // interfaces from recursing forever; the key is the method name, so overloads
                // share one answer.
                on[method.Name] = _ => made ??= Arg(method.ReturnType);
            }
            return stub.GetType().GetProperty("Object").GetValue(stub);
        }

        /// <summary>
        /// Creates the page as ViewModule's activator does and binds the view model to it.
        /// </summary>
        private static TPage Activate<TViewModel, TPage>(TViewModel viewModel) where TViewModel : class, INavigableViewModel where TPage : Page, ReactiveUI.IViewFor<TViewModel>, new()
        {
            AppTests.StartApp();
            var activator = new XamarinPageViewActivator<TViewModel, TPage>(() => new TPage(), ActivationStrategy.LazyInitAndReplaceNavigationStack);
            // Page is read before Activate, so the test uses the same page instance the activator
            // binds.
            var page = (TPage)activator.Page;
            ((IViewActivator<TViewModel>)activator).Activate(viewModel);
            // Activation must set the view model as the page's BindingContext.
            Assert.Same(viewModel, page.BindingContext);
            return page;
        }

        [Fact]
        public void TheIssueDetailMenuSubscribesThroughItsViewModel()
        {
            var viewModel = New<IssueDetailViewModel>();

            var page = Activate<IssueDetailViewModel, IssueDetailContentPage>(viewModel);

            // The fourth item of the second menu group, counted from zero, in the page's
            // MenuPopup.
            var subscribe = (MenuItem)((MenuGroup)((MenuView)((MenuPopupPage)page.FindByName("MenuPopup")).PopupContent).MenuGroups[1])[3];
            Assert.Same(viewModel.SubscribeIssueCommand, subscribe.Command);
        }

        [Fact]
        public void TheProcessDetailBackButtonLeavesThroughItsViewModel()
        {
            var navigation = Stub<INavigationService>.Create();
            var page = Activate<ProcessDetailViewModel, ProcessDetailContentPage>(New<ProcessDetailViewModel>(navigation.Object));

            // Sends the back button the way the platform would.
            page.SendBackButtonPressed();

            // The stub records each call by name, so the pop shows up in Calls.
            Assert.Contains(navigation.Calls, c => c.Name == nameof(INavigationService.PopNavigationStackAsync));
        }
    }
}
