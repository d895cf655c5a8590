using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Runtime;
using ApplicationService.Android.Notification;
using ApplicationService.Crash.AppCenter.Service;
using Rg.Plugins.Popup.Services;
using TalreRen.Forms.Droid;
using TalreRen.Forms.View.Authentication;
using TalreRen.Forms.View.Onboarding;
using TalreRen.Forms.View.Project;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace Program.Tests.Android
{
    /// <summary>
    /// The program as a user has it: started as Android (and stubs/AndroidHost) starts it, MainApp,
    /// then MainActivity, over its own data folder; the test reads the page on top (popup, modal,
    /// then navigation), types into its entries and taps its views bound to commands.
    /// </summary>
    public sealed class RunningProgram : IDisposable
    {
        private readonly Instrumentation _instrumentation = new();
        private readonly MainActivity _mainActivity;

        private RunningProgram(string dataFolder)
        {
            DataFolder = dataFolder;
            // Each start is a new process: the head's process-wide singletons are made anew.
            foreach (var field in new[] { typeof(MainApp), typeof(AndroidLocalNotificationService), typeof(AppCenterCrashReportingService), typeof(TalreRen.Forms.App) }
                         .SelectMany(t => t.Assembly.GetTypes()).SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)).Where(f => f.Name == "_instance"))
            {
                field.SetValue(null, null);
            }

            // Nor has it the databases the last one held in memory: it reads their files.
            ((IDictionary)typeof(Realms.Realm).Assembly.GetType("Realms.Sync.RealmStore").GetField("_stores", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();

            // The data folder, and the home and temp folders in it, as stubs/AndroidHost sets them.
            Environment.SetEnvironmentVariable(global::Android.OS.Environment.DataFolderVariable, dataFolder);
            MainApp = new MainApp(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            Environment.SetEnvironmentVariable("HOME", MainApp.FilesDir.Path);
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
            Environment.SetEnvironmentVariable("TMPDIR", MainApp.CacheDir.Path);
            _instrumentation.CallApplicationOnCreate(MainApp);
            _mainActivity = new MainActivity
            {
                Application = MainApp,
                Intent = new Intent(MainApp, typeof(MainActivity)).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher)
            };
            _instrumentation.CallActivityOnCreate(_mainActivity, null);
            _instrumentation.CallActivityOnStart(_mainActivity);
            _instrumentation.CallActivityOnResume(_mainActivity);
        }

        /// <summary>The app's data folder (what Android keeps under /data/data/&lt;package&gt;).</summary>
        public string DataFolder { get; }

        public MainApp MainApp { get; }

        /// <summary>Starts the program over the data folder given, or a new one.</summary>
        public static RunningProgram Start(string dataFolder = null) =>
            new(dataFolder ?? Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), nameof(RunningProgram), Guid.NewGuid().ToString("N"))).FullName);

        /// <summary>The page on top: the last popup, else the last modal page, else the page the navigation shows.</summary>
        public Page Top
        {
            get
            {
                var main = Application.Current?.MainPage;
                return (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? Current(main?.Navigation.ModalStack.LastOrDefault() ?? main);
            }
        }

        private static Page Current(Page page) => page switch
        {
            NavigationPage navigationPage => Current(navigationPage.CurrentPage),
            FlyoutPage flyoutPage => Current(flyoutPage.IsPresented ? flyoutPage.Flyout : flyoutPage.Detail),
            TabbedPage tabbedPage => Current(tabbedPage.CurrentPage),
            _ => page
        };

        /// <summary>The page on top once it is a <typeparamref name="TPage"/> (and, if given, matches), waiting up to the seconds given.</summary>
        public async Task<TPage> ShownAsync<TPage>(Func<TPage, bool> match = null, int seconds = 30) where TPage : Page
        {
            for (var i = 0; i < seconds * 10; i++)
            {
                if (Top is TPage page && (match == null || match(page)))
                {
                    return page;
                }

                await Task.Delay(100);
            }

            throw new TimeoutException($"{typeof(TPage).Name} was not shown; on top: {Top?.GetType().Name ?? "nothing"}");
        }

        /// <summary>
        /// The elements of the page on top, with its toolbar items and title view, the gesture
        /// recognizers and behaviors of each view, with the items the platform made for its
        /// collection views and the cells of its list and table views.
        /// </summary>
        public IReadOnlyList<BindableObject> Views
        {
            get
            {
                // The app may add or remove views while they are walked: the walk is made again.
                for (var i = 0; ; i++)
                {
                    try
                    {
                        return Walk(Top).ToList();
                    }
                    catch (InvalidOperationException) when (i < 50)
                    {
                        System.Threading.Thread.Sleep(50);
                    }
                }
            }
        }

        private static IEnumerable<BindableObject> Walk(Element element)
        {
            if (element == null || element is VisualElement { IsVisible: false })
            {
                yield break;
            }

            yield return element;
            var children = ((IElementController)element).LogicalChildren.ToList().AsEnumerable();
            if (element is Page page)
            {
                children = children.Concat(page.ToolbarItems).Append(NavigationPage.GetTitleView(page));
            }

            if (element is View view)
            {
                foreach (var other in view.GestureRecognizers.Cast<BindableObject>().Concat(view.Behaviors))
                {
                    yield return other;
                }
            }

            if (element is ListView listView)
            {
                var items = (Xamarin.Forms.ITemplatedItemsList<Cell>)listView.TemplatedItems;
                children = children.Concat(listView.IsGroupingEnabled ? Enumerable.Range(0, items.Count).SelectMany(i => items.GetGroup(i)) : items);
            }

            if (element is SwipeView swipeView)
            {
                children = children.Concat(new[] { swipeView.LeftItems, swipeView.RightItems, swipeView.TopItems, swipeView.BottomItems }.SelectMany(items => items).OfType<Element>());
            }

            if (element is TableView tableView)
            {
                children = children.Concat(tableView.Root.SelectMany(section => section));
            }

            foreach (var child in children.Where(c => c != null).Distinct())
            {
                foreach (var descendant in Walk(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>Types the text into the visible entry of the page on top that matches (the only one, if no match is given).</summary>
        public void Type(string text, Func<InputView, bool> match = null)
        {
            var entries = Views.OfType<InputView>().Where(e => match == null || match(e)).ToList();
            if (entries.Count != 1)
            {
                throw new InvalidOperationException($"{entries.Count} entries on {Top?.GetType().Name} match");
            }

            entries[0].Text = text;
            (entries[0] as Entry)?.SendCompleted();
        }

        /// <summary>
        /// Taps the view of the page on top that is bound to the command: a button, a gesture, a
        /// toolbar or menu item, or any other view or behavior whose property holds it (the command
        /// runs with the parameter given beside it, as a tap runs it), if it can execute.
        /// </summary>
        public async Task TapAsync(ICommand command)
        {
            // A user waits until the view is there and enabled.
            for (var i = 0; i < 100; i++)
            {
                var (view, parameter) = Bound(command);
                if (view != null && command.CanExecute(parameter) || i == 99 && view != null)
                {
                    switch (view)
                    {
                        case IButtonController button:
                            button.SendClicked();
                            break;
                        case TapGestureRecognizer gesture:
                            gesture.SendTapped(Views.OfType<View>().First(v => v.GestureRecognizers.Contains(gesture)));
                            break;
                        case IMenuItemController item:
                            item.Activate();
                            break;
                        default:
                            if (command.CanExecute(parameter))
                            {
                                command.Execute(parameter);
                            }

                            break;
                    }

                    // The command may run on: give it its turn.
                    await Task.Delay(100);
                    return;
                }

                await Task.Delay(100);
            }

            throw new InvalidOperationException($"no view on {Top?.GetType().Name} is bound to the command");
        }

        /// <summary>The view of the page on top bound to the command (a button, gesture or item before any other), and the parameter its tap gives.</summary>
        private (BindableObject View, object Parameter) Bound(ICommand command)
        {
            // The app may change a view's properties as they are read: the next try reads them again.
            try
            {
                return BoundOnce(command);
            }
            catch (InvalidOperationException)
            {
                return (null, null);
            }
        }

        private (BindableObject View, object Parameter) BoundOnce(ICommand command)
        {
            foreach (var view in Views.OrderBy(v => v is IButtonController or TapGestureRecognizer or IMenuItemController ? 0 : 1))
            {
                var (property, _) = Properties(view).FirstOrDefault(p => p.Value == command);
                if (property != null)
                {
                    return (view, Properties(view).FirstOrDefault(p => p.Property.PropertyName == property.PropertyName + "Parameter"
                                                                    || p.Property.PropertyName == property.PropertyName.Replace("Command", "CommandParameter")).Value);
                }
            }

            return (null, null);
        }

        private static readonly FieldInfo _propertiesField = typeof(BindableObject).GetField("_properties", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Every property set on the object (its own and attached ones) with its value.</summary>
        private static IEnumerable<(BindableProperty Property, object Value)> Properties(BindableObject bindable) =>
            ((IDictionary)_propertiesField.GetValue(bindable)).Keys.Cast<BindableProperty>().Select(p => (p, bindable.GetValue(p))).ToList();

        /// <summary>
        /// Signs in as a user does: onboarding's login, the company URL typed, then the user name and
        /// the password; gives the project list shown after it.
        /// </summary>
        public async Task<ProjectListContentPage> SignInAsync(string companyUrl, string userName, string password)
        {
            var onboarding = await ShownAsync<OnboardingContentPage>();
            await TapAsync(onboarding.ViewModel.LoginCommand);
            var companyUrlPage = await ShownAsync<AuthenticationCompanyUrlContentPage>();
            Type(companyUrl, e => e.BindingContext == companyUrlPage.ViewModel.CompanyUrlViewModel);
            await TapAsync(companyUrlPage.ViewModel.ProceedCommand);
            var userNamePage = await ShownAsync<AuthenticationUserNameContentPage>();
            Type(userName);
            await TapAsync(userNamePage.ViewModel.LoginCommand);
            var passwordPage = await ShownAsync<AuthenticationUserNamePasswordContentPage>();
            Type(password, e => e is Entry { IsPassword: true });
            await Task.Delay(1000);
            await TapAsync(passwordPage.ViewModel.LoginCommand);
            return await ShownAsync<ProjectListContentPage>();
        }

        /// <summary>The activity is paused, stopped and destroyed, as when the user leaves the app.</summary>
        public void Dispose()
        {
            _instrumentation.CallActivityOnPause(_mainActivity);
            _instrumentation.CallActivityOnStop(_mainActivity);
            _instrumentation.CallActivityOnDestroy(_mainActivity);
            // The process ends with its last activity: its popups go with it.
            foreach (var popup in PopupNavigation.Instance.PopupStack.ToList())
            {
                try
                {
                    PopupNavigation.Instance.RemovePageAsync(popup, false).Wait();
                }
                catch (InvalidOperationException)
                {
                    // The app was still changing the popup's views as it went.
                }
            }
        }
    }
}
