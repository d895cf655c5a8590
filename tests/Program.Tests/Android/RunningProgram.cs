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
using AndroidX.AppCompat.App;
using Presentation.ViewModel.Picker.Project;
using Presentation.ViewModel.Project;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using Rg.Plugins.Popup.Services;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Forms.Droid;
using TalreRen.Forms.Droid.Implementation.ApplicationService.PushNotification;
using TalreRen.Forms.View.Authentication;
using TalreRen.Forms.View.Onboarding;
using TalreRen.Forms.View.Picker.Project;
using TalreRen.Forms.View.Project;
using TalreRen.Forms.View.Project.LaunchPad;
using TalreRen.Toolkit.XF.Behaviors;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Button = Android.Widget.Button;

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

        private RunningProgram(string dataFolder, Func<MainApp, MainActivity> launch = null)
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
            _mainActivity = launch?.Invoke(MainApp);
            if (_mainActivity == null)
            {
                _mainActivity = new MainActivity
                {
                    Application = MainApp,
                    Intent = new Intent(MainApp, typeof(MainActivity)).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher)
                };
                _instrumentation.CallActivityOnCreate(_mainActivity, null);
                _instrumentation.CallActivityOnStart(_mainActivity);
                _instrumentation.CallActivityOnResume(_mainActivity);
            }
        }

        /// <summary>The app's data folder (what Android keeps under /data/data/&lt;package&gt;).</summary>
        public string DataFolder { get; }

        public MainApp MainApp { get; }

        /// <summary>Starts the program over the data folder given, or a new one.</summary>
        public static RunningProgram Start(string dataFolder = null) =>
            new(dataFolder ?? Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), nameof(RunningProgram), Guid.NewGuid().ToString("N"))).FullName);

        /// <summary>
        /// Starts the program over the data folder given as Android does when a notification is
        /// tapped while it is not running: the head's NotificationActivity, started with the
        /// notification's extras, starts MainActivity with the intent it makes.
        /// </summary>
        public static RunningProgram StartFromNotification(string dataFolder, global::Android.OS.Bundle extras) =>
            new(dataFolder, app =>
            {
                app.StartActivity(new Intent(app, typeof(NotificationActivity)).PutExtras(extras));
                return MainActivity.Instance;
            });

        /// <summary>The user leaves the app for the home screen: its activity is paused and stopped.</summary>
        public void Leave()
        {
            _instrumentation.CallActivityOnPause(_mainActivity);
            _instrumentation.CallActivityOnStop(_mainActivity);
        }

        /// <summary>The app comes back to the front: its activity is started and resumed again.</summary>
        public void Return()
        {
            _instrumentation.CallActivityOnStart(_mainActivity);
            _instrumentation.CallActivityOnResume(_mainActivity);
        }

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
                // The app may add or remove views while they are walked (a popup appears on the thread of its frame):
                // the walk is made again.
                for (var i = 0; ; i++)
                {
                    try
                    {
                        return Walk(Top).ToList();
                    }
                    catch (Exception e) when (e is InvalidOperationException or ArgumentException && i < 50)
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
                // A tab shows under the toolbar of the tabbed page that holds it.
                if (page.Parent is TabbedPage tabbedPage)
                    children = children.Append(NavigationPage.GetTitleView(tabbedPage));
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

            // A user types once the entry shows: its renderer, made as the page shows, would set it back.
            for (var i = 0; i < 20 && Xamarin.Forms.Platform.Android.Platform.GetRenderer(entries[0]) == null; i++)
            {
                System.Threading.Thread.Sleep(100);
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

        /// <summary>The first row of the project list shown.</summary>
        public ProjectViewModel Row => Views.Select(v => v.BindingContext).OfType<ProjectViewModel>().FirstOrDefault();

        /// <summary>
        /// The row of the project list shown once its command given can run, and once the row given
        /// has gone: the list makes new rows as the projects change.
        /// </summary>
        public async Task<ProjectViewModel> RowAsync(Func<ProjectViewModel, ICommand> command, ProjectViewModel gone = null, int seconds = 60)
        {
            ProjectViewModel shown = null;
            await ShownAsync<ProjectListContentPage>(_ => (shown = Row) is { } row && row != gone && command(row).CanExecute(null), seconds);
            return shown;
        }

        /// <summary>Taps the command of the project list's row once it can run (a new row may replace the one seen as it is tapped).</summary>
        public async Task TapRowAsync(Func<ProjectViewModel, ICommand> command, int seconds = 60)
        {
            for (var i = 0; ; i++)
            {
                try
                {
                    await TapAsync(command(await RowAsync(command, seconds: seconds)));
                    return;
                }
                catch (InvalidOperationException) when (i < 3)
                {
                }
            }
        }

        /// <summary>Taps the offline mode of the synchronization mode picker that a first download shows.</summary>
        public async Task PickOfflineModeAsync()
        {
            await ShownAsync<ProjectSynchronizationModePickerPopupContentPage>();
            Views.OfType<TapGestureRecognizer>().Single(g => (g.CommandParameter as ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption)?.Id == "offlineModeId").SendTapped(null);
        }

        /// <summary>Signs in and downloads the seed project from its row (offline mode); gives its row once it opens.</summary>
        public async Task<ProjectViewModel> DownloadAsync(string companyUrl, string userName = "alice.martin", string password = "Harbour-2026")
        {
            await SignInAsync(companyUrl, userName, password);
            await TapRowAsync(r => r.DownloadProjectCommand);
            await PickOfflineModeAsync();
            return await RowAsync(r => r.OpenProjectCommand);
        }

        /// <summary>Signs in, downloads the seed project and opens it from its row: its launch pad.</summary>
        public async Task<ProjectLaunchPadContentPage> LaunchPadAsync(string companyUrl, string userName = "alice.martin", string password = "Harbour-2026")
        {
            await DownloadAsync(companyUrl, userName, password);
            await TapRowAsync(r => r.OpenProjectCommand);
            return await ShownAsync<ProjectLaunchPadContentPage>();
        }

        /// <summary>The command of the launch pad's shortcut of the title given, once it shows.</summary>
        public async Task<ICommand> ShortcutAsync(string title)
        {
            ShortcutItemViewModel Shortcut() => Views.Select(v => v.BindingContext).OfType<ShortcutItemViewModel>().FirstOrDefault(s => s.Title == title);
            await ShownAsync<ProjectLaunchPadContentPage>(_ => Shortcut() != null);
            return Shortcut().ShortcutCommand;
        }

        /// <summary>Opens the launch pad's Quality group and taps its tile of the title given.</summary>
        public async Task TapQualityTileAsync(string title)
        {
            Expander Quality() => Views.OfType<Expander>().FirstOrDefault(e => (e.BindingContext as BaseFeatureItemViewModel)?.Title == "Quality");
            await ShownAsync<ProjectLaunchPadContentPage>(_ => Quality() != null);
            var quality = Quality();
            if (!quality.IsExpanded)
                ((TapGestureRecognizer)quality.Header.GestureRecognizers.Single()).SendTapped(quality.Header);
            BaseFeatureItemViewModel Tile() => Views.Select(v => v.BindingContext).OfType<BaseFeatureItemViewModel>().FirstOrDefault(f => f.Title == title);
            await ShownAsync<ProjectLaunchPadContentPage>(_ => Tile() != null);
            await TapAsync(Tile().FeatureCommand);
        }

        /// <summary>Taps the row (its tap gesture, which carries the row as the parameter) of the page on top bound to the command, once it shows.</summary>
        public async Task TapGestureAsync(ICommand command)
        {
            await ShownAsync<Page>(_ => Views.OfType<TapGestureRecognizer>().Any(g => g.Command == command));
            var row = Views.OfType<TapGestureRecognizer>().First(g => g.Command == command);
            row.SendTapped(Views.OfType<View>().First(v => v.GestureRecognizers.Contains(row)));
        }

        /// <summary>Picks the option labelled so in the picker on top, once it shows it, as a tap on its row selects it.</summary>
        public async Task PickAsync(string text)
        {
            (CollectionView Options, object Option) Find() =>
                (from c in Views.OfType<CollectionView>()
                 from o in c.ItemsSource.Cast<object>().SelectMany(o => (o as IEnumerable)?.Cast<object>() ?? new[] { o })
                 where Views.OfType<Label>().Any(l => l.Text == text && l.BindingContext == o)
                 select (c, o)).FirstOrDefault();
            await ShownAsync<Page>(_ => Find().Options != null);
            // A user reads the list before picking: the picker has taken its selection up by then.
            await Task.Delay(500);
            var (options, option) = Find();
            if (options.SelectionMode == SelectionMode.Multiple)
                options.SelectedItems.Add(option);
            else
                options.SelectedItem = option;
        }

        /// <summary>Presses the button of the dialog shown that reads so, once it shows, as a user does.</summary>
        public static async Task PressAsync(string text)
        {
            Button Shown() => global::Android.App.Dialog.Shown.OfType<AlertDialog>()
                .SelectMany(d => new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral }.Select(w => d.GetButton((int)w)))
                .FirstOrDefault(b => b?.Text == text);
            for (var i = 0; i < 300 && Shown() == null; i++)
                await Task.Delay(100);
            Shown().PerformClick();
        }

        /// <summary>Opens the more-actions menu of the page on top and taps its item bound to the command, once the item shows.</summary>
        public async Task TapMenuItemAsync(ICommand command)
        {
            TalreRen.Toolkit.XF.Controls.Menu.MenuItem Item() => Views.Select(v => v.BindingContext).OfType<TalreRen.Toolkit.XF.Controls.Menu.MenuItem>().FirstOrDefault(i => i.Command == command);
            await TapAsync(Views.OfType<ImageButton>().Single(b => b.Behaviors.OfType<ShowPopupOnClickBehavior>().Any(p => p.PopupPage is MenuPopupPage)).Command);
            // A user waits until the item's command can run (the item's view shows enabled once its dismissal can: a
            // tap before then only closes the menu).
            await ShownAsync<MenuPopupPage>(_ => Item() is { } item && item.Command.CanExecute(item.CommandParameter));
            await TapAsync(Item().MenuItemClickedCommand);
        }

        private static readonly FieldInfo _bindingField = typeof(BindableObject).GetNestedType("BindablePropertyContext", BindingFlags.NonPublic).GetField("Binding");

        /// <summary>
        /// The command a view of the page on top is bound to by the path given, once it shows: for a command the page
        /// makes anew each time it is read (the backdrop's show and dismiss commands).
        /// </summary>
        public async Task<ICommand> BoundCommandAsync(string path)
        {
            ICommand Find() => (from view in Views
                                let properties = (IDictionary)_propertiesField.GetValue(view)
                                from BindableProperty property in properties.Keys.Cast<BindableProperty>().ToList()
                                where (_bindingField.GetValue(properties[property]) as Binding)?.Path == path
                                select view.GetValue(property) as ICommand).FirstOrDefault(c => c != null);
            await ShownAsync<Page>(_ => Find() != null);
            return Find();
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

        /// <summary>The head's data-input dialog (date, number, text or signature) shown over the activity, once it shows.</summary>
        public async Task<global::Android.Views.View> DataInputDialogAsync()
        {
            global::Android.Views.View Shown() => _mainActivity.SupportFragmentManager.FindFragmentByTag("dataInputPicker")?.View;
            for (var i = 0; i < 300 && Shown() == null; i++)
                await Task.Delay(100);
            return Shown();
        }
    }
}
