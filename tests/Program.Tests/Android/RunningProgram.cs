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
using CarouselView.FormsPlugin.Abstractions;
using AndroidX.AppCompat.App;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Feature;
using Presentation.ViewModel.Finder;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.Menu;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.ViewEdit;
using Presentation.ViewModel.Picker.Category;
using Presentation.ViewModel.Picker.Project;
using Presentation.ViewModel.Process.Detail;
using Presentation.ViewModel.Project;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using Rg.Plugins.Popup.Services;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Forms.Droid;
using TalreRen.Forms.Droid.Implementation.ApplicationService.PushNotification;
using TalreRen.Forms.View.Authentication;
using TalreRen.Forms.View.Feature;
using TalreRen.Forms.View.Finder;
using TalreRen.Forms.View.Document.CollectionItem;
using TalreRen.Forms.View.DocumentRepository;
using TalreRen.Forms.View.FormViewer;
using TalreRen.Forms.View.Issue.AddEdit;
using TalreRen.Forms.View.Issue.Detail;
using TalreRen.Forms.View.Menu;
using TalreRen.Forms.View.LinkField.Add.Document;
using TalreRen.Forms.View.LinkField.ViewEdit;
using TalreRen.Forms.View.Onboarding;
using TalreRen.Forms.View.Picker.Category;
using TalreRen.Forms.View.Picker.Location;
using TalreRen.Forms.View.Picker.Project;
using TalreRen.Forms.View.Process.AddEdit;
using TalreRen.Forms.View.Process.Detail;
using TalreRen.Forms.View.Project;
using TalreRen.Forms.View.Project.LaunchPad;
using TalreRen.Forms.View.Settings;
using TalreRen.Toolkit.XF.Behaviors;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Button = Android.Widget.Button;

namespace Program.Tests.Android
{
    /// <summary>
    /// The program as a user has it: started as Android (and stubs/AndroidHost) starts it, MainApp,
    /// then MainActivity, on the main thread, over its own data folder; the test reads the page on top
    /// (popup, modal, then navigation), and types into its entries and taps its views bound to commands
    /// on the main thread, where a user's touch is delivered.
    /// </summary>
    public sealed class RunningProgram : IDisposable
    {
        private readonly Instrumentation _instrumentation = new();
        private readonly MainActivity _mainActivity;

        /// <summary>
        /// The tests' programs share the test run's process and its main thread (and a program's views outlive it
        /// there): an exception its work throws on the main thread, which would end an app's process, is written out
        /// and leaves the run going.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void WriteOutMainThreadExceptions() =>
            AndroidEnvironment.UnhandledExceptionRaiser += (_, e) =>
            {
                Console.Error.WriteLine($"Unhandled on the main thread: {e.Exception}");
                e.Handled = true;
            };

        /// <summary>
        /// Nor does an ended program's process end with it: a view its work builds on the thread pool (Forms applies a
        /// relative binding there, in an async void) while Application.Current is another app without its resources (the
        /// next program's, loading them, or a test's own) finds none of them: a StaticResource not found, or a resource
        /// its page's code looks up read as null. On a device that process is gone; here what Forms' relative binding
        /// throws is written out and leaves the run going. Any other exception unhandled on the pool ends the run, as it
        /// ends an app's process.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void WriteOutEndedProgramsResourceLookups() =>
            System.Runtime.ExceptionServices.ExceptionHandling.SetUnhandledExceptionHandler(e =>
            {
                if (e.StackTrace?.Contains("Xamarin.Forms.Binding.ApplyRelativeSourceBinding") != true)
                {
                    return false;
                }

                Console.Error.WriteLine($"Unhandled on the thread pool: {e}");
                return true;
            });

        private RunningProgram(string dataFolder, Action<MainApp> launch = null)
        {
            DataFolder = dataFolder;
            // Each start is a new process: the head's process-wide singletons are made anew, and its process lifecycle (with
            // one for the whole run, an ended program's observers heard the next one's start and stop, and a program left,
            // then ended, stopped it twice, so that later ones were never started).
            foreach (var field in new[] { typeof(MainApp), typeof(AndroidLocalNotificationService), typeof(AppCenterCrashReportingService), typeof(TalreRen.Forms.App), typeof(AndroidX.Lifecycle.ProcessLifecycleOwner) }
                         .SelectMany(t => t.Assembly.GetTypes()).SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)).Where(f => f.Name == "_instance"))
            {
                field.SetValue(null, null);
            }

            // Nor has it the databases the last one held in memory: it reads their files. The ended programs' work left
            // going (a throttled subscription, a request answered late) writes what they held elsewhere, as an ended
            // process writes nothing: over these files it would undo what the later programs wrote.
            var storeType = typeof(Realms.Realm).Assembly.GetType("Realms.Sync.RealmStore");
            var stores = (IDictionary)storeType.GetField("_stores", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var storePath = storeType.GetField("_path", BindingFlags.NonPublic | BindingFlags.Instance);
            var endedFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "RunningProgram", "ended")).FullName;
            foreach (var store in stores.Values)
            {
                storePath.SetValue(store, Path.Combine(endedFolder, Guid.NewGuid() + ".realm"));
            }

            stores.Clear();

            // Nor is it a test runner: ReactiveUI runs as in the app's process, its main-thread scheduler the one the
            // platform gives (in a test runner's mode it would be each thread's own, the current thread).
            Splat.ModeDetector.OverrideModeDetector(new AppProcess());

            // The data folder, and the home and temp folders in it, as stubs/AndroidHost sets them.
            Environment.SetEnvironmentVariable(global::Android.OS.Environment.DataFolderVariable, dataFolder);
            (MainApp, _mainActivity) = OnMainThread(() =>
            {
                var mainApp = new MainApp(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                Environment.SetEnvironmentVariable("HOME", mainApp.FilesDir.Path);
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
                Environment.SetEnvironmentVariable("TMPDIR", mainApp.CacheDir.Path);
                _instrumentation.CallApplicationOnCreate(mainApp);
                if (launch != null)
                {
                    launch(mainApp);
                    return (mainApp, null);
                }

                var mainActivity = new MainActivity
                {
                    Application = mainApp,
                    Intent = new Intent(mainApp, typeof(MainActivity)).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher)
                };
                _instrumentation.CallActivityOnCreate(mainActivity, null);
                _instrumentation.CallActivityOnStart(mainActivity);
                _instrumentation.CallActivityOnResume(mainActivity);
                return (mainApp, mainActivity);
            });

            // An activity the launch started is made on the main thread after it.
            for (var i = 0; _mainActivity == null; i++)
            {
                if (i == 300)
                {
                    throw new TimeoutException("the launch started no MainActivity");
                }

                System.Threading.Thread.Sleep(100);
                _mainActivity = MainActivity.Instance;
            }
        }

        /// <summary>
        /// Runs the function on the main thread, at once when called there, and waits for its result (a minute at
        /// most: the main thread may be kept busy).
        /// </summary>
        private static T OnMainThread<T>(Func<T> function)
        {
            if (global::Android.OS.Looper.MainLooper.IsCurrentThread)
            {
                return function();
            }

            var task = OnMainThreadAsync(function);
            try
            {
                if (!task.Wait(TimeSpan.FromMinutes(1)))
                {
                    throw new TimeoutException("the main thread was busy for a minute");
                }
            }
            catch (AggregateException)
            {
                // Its own exception is thrown below.
            }

            return task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the function on the process's main thread (the main looper's), after the work posted there before
        /// it, and gives its result; the test's own code goes on off the main thread.
        /// </summary>
        private static Task<T> OnMainThreadAsync<T>(Func<T> function)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            global::Android.App.Application.SynchronizationContext.Post(_ =>
            {
                try
                {
                    done.SetResult(function());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            return done.Task;
        }

        /// <summary>Runs the action on the main thread, as a user's touch is delivered there, once the work posted before it has run.</summary>
        internal static Task OnMainThreadAsync(Action action) =>
            OnMainThreadAsync(() =>
            {
                action();
                return true;
            });

        /// <summary>The app's data folder (what Android keeps under /data/data/&lt;package&gt;).</summary>
        public string DataFolder { get; }

        public MainApp MainApp { get; }

        /// <summary>ReactiveUI's main-thread scheduler in the test run, before a program's platform gave it the main looper.</summary>
        private static readonly System.Reactive.Concurrency.IScheduler TestRunsMainThreadScheduler = ReactiveUI.RxApp.MainThreadScheduler;

        /// <summary>The test run's temp folder, before a program made its own cache folder the temp folder.</summary>
        private static readonly string TempFolder = Path.GetTempPath();

        /// <summary>Starts the program over the data folder given, or a new one.</summary>
        public static RunningProgram Start(string dataFolder = null) =>
            new(dataFolder ?? Directory.CreateDirectory(Path.Combine(TempFolder, nameof(RunningProgram), Guid.NewGuid().ToString("N"))).FullName);

        /// <summary>
        /// Starts the program over the data folder given as Android does when a notification is
        /// tapped while it is not running: the head's NotificationActivity, started with the
        /// notification's extras, starts MainActivity with the intent it makes.
        /// </summary>
        public static RunningProgram StartFromNotification(string dataFolder, global::Android.OS.Bundle extras) =>
            new(dataFolder, app => app.StartActivity(new Intent(app, typeof(NotificationActivity)).PutExtras(extras)));

        /// <summary>The user leaves the app for the home screen: its activity is paused and stopped.</summary>
        public void Leave() =>
            OnMainThread(() =>
            {
                _instrumentation.CallActivityOnPause(_mainActivity);
                _instrumentation.CallActivityOnStop(_mainActivity);
                return true;
            });

        /// <summary>The app comes back to the front: its activity is started and resumed again.</summary>
        public void Return() =>
            OnMainThread(() =>
            {
                _instrumentation.CallActivityOnStart(_mainActivity);
                _instrumentation.CallActivityOnResume(_mainActivity);
                return true;
            });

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

        /// <summary>
        /// The page on top once it is a <typeparamref name="TPage"/> (and, if given, matches), waiting up to the seconds
        /// given. The page is read on the main thread, where the platform reads it: a view's property read elsewhere
        /// (some make their value as they are first read) would race the app's layout there.
        /// </summary>
        public async Task<TPage> ShownAsync<TPage>(Func<TPage, bool> match = null, int seconds = 30) where TPage : Page
        {
            for (var i = 0; i < seconds * 10; i++)
            {
                var page = await OnMainThreadAsync(() => Top is TPage top && (match == null || match(top)) ? top : null);
                if (page != null)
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
                // The views are walked on the main thread, where the platform reads them (the app changes them there,
                // and a list makes its cells as it is read). The app may still add or remove views from another
                // thread while they are walked: the walk is made again.
                for (var i = 0; ; i++)
                {
                    try
                    {
                        return OnMainThread(() => Walk(Top).ToList());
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

            // A page embedded in a view (a side panel's navigation) shows its current page.
            if (element is TalreRen.Toolkit.XF.Controls.EmbeddedPageContentView embedded)
            {
                children = children.Append(embedded.CurrentPage);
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

            // A user types once the entry shows (its renderer, made as the page shows, would set it back) and is
            // enabled (an issue field's entry is, once its text input method is bound: text typed before then was lost).
            for (var i = 0; i < 20 && (Xamarin.Forms.Platform.Android.Platform.GetRenderer(entries[0]) == null || !entries[0].IsEnabled); i++)
            {
                System.Threading.Thread.Sleep(100);
            }

            OnMainThread(() =>
            {
                entries[0].Text = text;
                (entries[0] as Entry)?.SendCompleted();
                return true;
            });
        }

        /// <summary>
        /// Taps the view of the page on top that is bound to the command: a button, a gesture, a
        /// toolbar or menu item, or any other view or behavior whose property holds it (the command
        /// runs with the parameter given beside it, as a tap runs it), if it can execute; the first, or the first whose
        /// parameter matches.
        /// </summary>
        public async Task TapAsync(ICommand command, Func<object, bool> match = null)
        {
            // A user waits until the view is there and enabled.
            for (var i = 0; i < 100; i++)
            {
                var (view, parameter) = Bound(command, match);
                if (view != null && command.CanExecute(parameter) && view is not VisualElement { IsEnabled: false } || i == 99 && view != null)
                {
                    var tapped = view is TapGestureRecognizer recognizer ? Views.OfType<View>().First(v => v.GestureRecognizers.Contains(recognizer)) : null;
                    await OnMainThreadAsync(() =>
                    {
                        switch (view)
                        {
                            case IButtonController button:
                                button.SendClicked();
                                break;
                            case TapGestureRecognizer gesture:
                                gesture.SendTapped(tapped);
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
                    });

                    // The command may run on: give it its turn.
                    await Task.Delay(100);
                    return;
                }

                await Task.Delay(100);
            }

            throw new InvalidOperationException($"no view on {Top?.GetType().Name} is bound to the command");
        }

        /// <summary>The view of the page on top bound to the command (a button, gesture or item before any other), and the parameter its tap gives.</summary>
        private (BindableObject View, object Parameter) Bound(ICommand command, Func<object, bool> match)
        {
            // The app may change a view's properties as they are read: the next try reads them again.
            try
            {
                return OnMainThread(() => BoundOnce(command, match));
            }
            catch (InvalidOperationException)
            {
                return (null, null);
            }
        }

        private (BindableObject View, object Parameter) BoundOnce(ICommand command, Func<object, bool> match)
        {
            foreach (var view in Views.OrderBy(v => v is IButtonController or TapGestureRecognizer or IMenuItemController ? 0 : 1))
            {
                var (property, _) = Properties(view).FirstOrDefault(p => p.Value == command);
                var parameter = property == null ? null : Properties(view).FirstOrDefault(p => p.Property.PropertyName == property.PropertyName + "Parameter"
                                                                                       || p.Property.PropertyName == property.PropertyName.Replace("Command", "CommandParameter")).Value;
                if (property != null && (match == null || match(parameter)))
                {
                    return (view, parameter);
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
            var offline = Views.OfType<TapGestureRecognizer>().Single(g => (g.CommandParameter as ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption)?.Id == "offlineModeId");
            await OnMainThreadAsync(() => offline.SendTapped(null));
        }

        /// <summary>Signs in and downloads the seed project from its row (offline mode); gives its row once it opens.</summary>
        public async Task<ProjectViewModel> DownloadAsync(string companyUrl, string userName = "alice.martin", string password = "Harbour-2026")
        {
            await SignInAsync(companyUrl, userName, password);
            await TapRowAsync(r => r.DownloadProjectCommand);
            await PickOfflineModeAsync();
            return await RowAsync(r => r.OpenProjectCommand);
        }

        /// <summary>
        /// Signs in, downloads the seed project and opens it from its row: its launch pad. A member of two teams (the
        /// seed's bruno.silva) is asked there which team he works for, and keeps Site team.
        /// </summary>
        public async Task<ProjectLaunchPadContentPage> LaunchPadAsync(string companyUrl, string userName = "alice.martin", string password = "Harbour-2026")
        {
            await DownloadAsync(companyUrl, userName, password);
            await TapRowAsync(r => r.OpenProjectCommand);
            var launchPad = await ShownAsync<ProjectLaunchPadContentPage>();
            if (userName == "bruno.silva")
            {
                await PressAsync("Site team");
            }

            return launchPad;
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
            await ShownAsync<ProjectLaunchPadContentPage>();
            await ExpandAsync("Quality");
            BaseFeatureItemViewModel Tile() => Views.Select(v => v.BindingContext).OfType<BaseFeatureItemViewModel>().FirstOrDefault(f => f.Title == title);
            await ShownAsync<ProjectLaunchPadContentPage>(_ => Tile() != null);
            await TapAsync(Tile().FeatureCommand);
        }

        /// <summary>Opens the group of the page on top whose header reads so (a tap on its expander's header), once it shows.</summary>
        public async Task ExpandAsync(string title)
        {
            static bool Under(Element element, Element header) => element != null && (element == header || Under(element.Parent, header));
            Expander Group()
            {
                var views = Views;
                return views.OfType<Expander>().FirstOrDefault(e => views.OfType<Label>().Any(l => l.Text == title && Under(l, e.Header)));
            }

            await ShownAsync<Page>(_ => Group() != null);
            // A user reads the group's header before a tap: the page has laid its groups out by then (a tap as the group
            // came raced the layout of the groups the app still added).
            await Task.Delay(500);
            var group = Group();
            if (!group.IsExpanded)
                await OnMainThreadAsync(() => ((TapGestureRecognizer)group.Header.GestureRecognizers.Single()).SendTapped(group.Header));
        }

        /// <summary>
        /// Opens the Observations finder's filter panel, as a user does once the finder has shown its results and
        /// settled: a search that starts collapses the panel, and the page runs one as it shows (none can start
        /// once the filters are applied, until one changes). Gives the finder's page.
        /// </summary>
        public async Task<IssueFinderBackdropContentPage> ObservationFiltersAsync()
        {
            await TapQualityTileAsync("Observations");
            var finder = await ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0 && !((ICommand)p.ViewModel.UnifiedSearchViewModel.ApplyFiltersCommand).CanExecute(null));
            await Task.Delay(500);
            await TapAsync(await BoundCommandAsync(nameof(finder.ShowBackLayerCommand)));
            return finder;
        }

        /// <summary>
        /// Adds an observation from the Observations finder through the profile and location pickers (the
        /// Lobby), up to its edit page; gives the finder.
        /// </summary>
        public async Task<IssueFinderViewModel> NewObservationAsync()
        {
            await TapQualityTileAsync("Observations");
            var finder = (await ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel;
            await TapAsync(finder.AddItemCommand);
            await PickAsync("Observation");
            var locationPicker = (await ShownAsync<LocationOnDrawingPickerContentPage>()).ViewModel;
            await TapAsync(locationPicker.ChangeLocationCommand);
            await PickAsync("Lobby");
            await TapAsync(locationPicker.SetCommand);
            return finder;
        }

        /// <summary>Opens the seed inspection from the Inspections finder, once its rows show the results: its detail.</summary>
        public async Task<ProcessDetailViewModel> SeedInspectionAsync()
        {
            await TapQualityTileAsync("Inspections");
            var finder = (await ShownAsync<ProcessFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel;
            // A new search makes new rows: a user taps a row of the results shown.
            await ShownAsync<ProcessFinderBackdropContentPage>(p => Views.OfType<TapGestureRecognizer>().Where(g => g.Command == finder.SelectProcessCommand).All(g => p.ViewModel.Results.Contains(g.CommandParameter)));
            await TapGestureAsync(finder.SelectProcessCommand);
            return (await ShownAsync<ProcessDetailContentPage>(p => p.ViewModel != null)).ViewModel;
        }

        /// <summary>Opens the process's form and switches the viewer to the inline editor from its toolbar (unless the project kept it).</summary>
        public async Task<FormViewerViewModel> InlineEditorAsync(ProcessDetailViewModel process)
        {
            await TapGestureAsync(process.ShowFormCommand);
            var viewer = (await ShownAsync<FormViewerContentPage>(p => p.ViewModel?.FormViewerControlMode is FormViewerControlMode.ExternalEditor or FormViewerControlMode.InlineEditor)).ViewModel;
            if (viewer.FormViewerControlMode == FormViewerControlMode.ExternalEditor)
                await TapAsync(viewer.SetFormViewerControlModeCommand);
            return viewer;
        }

        /// <summary>
        /// Closes the form viewer and goes back through the inspection and its finder to the project list, whose row
        /// synchronises the project; once its row can open it again.
        /// </summary>
        public async Task SynchroniseFromFormViewerAsync(FormViewerViewModel viewer)
        {
            await TapAsync(viewer.CloseFormViewerCommand);
            await TapAsync((await ShownAsync<ProcessDetailContentPage>()).ViewModel.BackCommand);
            await TapAsync((await ShownAsync<ProcessFinderBackdropContentPage>()).ViewModel.BackCommand);
            await TapAsync((await ShownAsync<ProjectLaunchPadContentPage>()).ViewModel.BackCommand);
            await TapRowAsync(r => r.SynchronizeProjectCommand);
            await RowAsync(r => r.OpenProjectCommand);
        }

        /// <summary>Sets the issue shown in the detail to Closed from its menu's status popup, once the detail shows it.</summary>
        public async Task CloseIssueAsync(IssueDetailViewModel detail)
        {
            await TapMenuItemAsync(detail.ChangeStatusCommand);
            var status = (await ShownAsync<AddIssueStatusPopupPage>(p => p.ViewModel != null)).ViewModel;
            await TapAsync(status.EditStatusCommand);
            await PickAsync("Closed");
            await TapAsync((await ShownAsync<AddIssueStatusPopupPage>(_ => status.IsStatusChanged)).ViewModel.SaveCommand);
            await ShownAsync<IssueDetailContentPage>(_ => detail.Status?.Title == "Closed");
        }

        /// <summary>
        /// Adds an inspection at the Lobby with the reference given from the Inspections finder (profile and location
        /// pickers, then the confirmation), once the finder lists it and the new inspection shows.
        /// </summary>
        public async Task AddInspectionAsync(string reference)
        {
            await TapQualityTileAsync("Inspections");
            var finder = (await ShownAsync<ProcessFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel;
            var count = finder.Results.Count;
            await TapAsync(finder.AddItemCommand);
            await PickAsync("Inspection");
            var locationPicker = (await ShownAsync<LocationOnDrawingPickerContentPage>()).ViewModel;
            await TapAsync(locationPicker.ChangeLocationCommand);
            await PickAsync("Lobby");
            await TapAsync(locationPicker.SetCommand);

            var confirm = (await ShownAsync<ConfirmAddingProcessPopupPage>(p => p.ViewModel != null)).ViewModel;
            Type(reference, e => e.IsEnabled);
            await ShownAsync<ConfirmAddingProcessPopupPage>(_ => confirm.ExternalReference == reference);
            await TapAsync(confirm.SaveCommand);
            await ShownAsync<Page>(p => p is ProcessDetailContentPage or FormViewerContentPage && finder.Results?.Count == count + 1);
        }

        /// <summary>Switches the settings' in-app camera on from the launch pad's Settings shortcut and saves them.</summary>
        public async Task UseInAppCameraAsync(string companyUrl)
        {
            await TapAsync(await ShortcutAsync(Strings.ProjectLaunchPadShortcutItemSettingsTitle));
            var settings = await ShownAsync<SettingsContentPage>(p => p.ViewModel?.CompanyUrlViewModel.ApiUrl == companyUrl && ((ICommand)p.ViewModel.SaveCommand).CanExecute(null));
            Views.OfType<SwitchCell>().Single(c => c.Text == Strings.SettingsCameraSectionUseInAppCameraServiceLabelTitle).On = true;
            await TapAsync(settings.ViewModel.SaveCommand);
        }

        /// <summary>
        /// Taps the row (its tap gesture, which carries the row as the parameter) of the page on top bound to the command,
        /// the first or the first whose row matches, once it shows.
        /// </summary>
        public async Task TapGestureAsync(ICommand command, Func<object, bool> match = null)
        {
            // The row and its view are found and tapped in one step on the main thread, as a touch lands on the row
            // shown then: a new search may replace the rows between two.
            (TapGestureRecognizer Row, View Tapped) Find(IReadOnlyList<BindableObject> views) =>
                (from g in views.OfType<TapGestureRecognizer>() where g.Command == command && (match == null || match(g.CommandParameter))
                 from v in views.OfType<View>() where v.GestureRecognizers.Contains(g) select (g, v)).FirstOrDefault();
            await ShownAsync<Page>(_ => OnMainThread(() =>
            {
                var (row, tapped) = Find(Views);
                row?.SendTapped(tapped);
                return row != null;
            }));
        }

        /// <summary>Taps the tab of the tabbed page on top that holds a <typeparamref name="TPage"/>, once it shows; gives that page once it is on top.</summary>
        public async Task<TPage> TapTabAsync<TPage>() where TPage : Page
        {
            var tabbedPage = (TabbedPage)(await ShownAsync<Page>(p => p.Parent is TabbedPage t && t.Children.OfType<TPage>().Any())).Parent;
            await OnMainThreadAsync(() => tabbedPage.CurrentPage = tabbedPage.Children.OfType<TPage>().Single());
            return await ShownAsync<TPage>();
        }

        /// <summary>Swipes the carousel of the page on top to its page at the position given, once it shows.</summary>
        public async Task SwipeToAsync(int position)
        {
            CarouselViewControl Carousel() => Views.OfType<CarouselViewControl>().FirstOrDefault();
            await ShownAsync<Page>(_ => Carousel() != null);
            var carousel = Carousel();
            await OnMainThreadAsync(() => carousel.Position = position);
        }

        /// <summary>Picks the option labelled so in the picker on top, once it shows it, as a tap on its row selects it.</summary>
        public async Task PickAsync(string text)
        {
            // The options are read on the main thread, where the app changes them, with the views of one look.
            (CollectionView Options, object Option) Find() => OnMainThread(() =>
            {
                var views = Views;
                // A list whose items are still coming (a dropdown's suggestions) has none yet.
                return (from c in views.OfType<CollectionView>() where c.ItemsSource != null
                        from o in c.ItemsSource.Cast<object>().SelectMany(o => (o as IEnumerable)?.Cast<object>() ?? new[] { o })
                        where views.OfType<Label>().Any(l => l.Text == text && l.BindingContext == o)
                        select (c, o)).FirstOrDefault();
            });
            await ShownAsync<Page>(_ => Find().Options != null);
            // A user reads the list before picking: the picker has taken its selection up by then.
            await Task.Delay(500);
            var (options, option) = Find();
            await OnMainThreadAsync(() =>
            {
                if (options.SelectionMode == SelectionMode.Multiple)
                    options.SelectedItems.Add(option);
                else
                    options.SelectedItem = option;
            });
        }

        /// <summary>Ticks or unticks the checkbox of the page on top that shares its row's item with the label reading so, once it shows, as a tap on it does.</summary>
        public async Task TickAsync(string text, bool on)
        {
            CheckBox Box() => Views.OfType<CheckBox>().FirstOrDefault(c => Views.OfType<Label>().Any(l => l.Text == text && l.BindingContext == c.BindingContext));
            await ShownAsync<Page>(_ => Box() != null);
            var box = Box();
            await OnMainThreadAsync(() => box.IsChecked = on);
        }

        /// <summary>Touches the view, as a finger lands on it: its tap gesture (a touch effect's too) runs on the main thread.</summary>
        public Task TouchAsync(View view) =>
            OnMainThreadAsync(() => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view));

        /// <summary>
        /// Picks the subcategory in the category picker on top, as a user does: taps its category's row, which opens
        /// to show its subcategories, then the subcategory's row, once each shows.
        /// </summary>
        public async Task PickSubcategoryAsync(string category, string subcategory)
        {
            foreach (var title in new[] { category, subcategory })
            {
                await ShownAsync<SubcategoryPickerContentPage>(_ => OnMainThread(() =>
                {
                    var row = Views.OfType<View>().FirstOrDefault(v => (v.BindingContext as ItemGroupViewModel)?.Title == title && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
                    row?.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(row);
                    return row != null;
                }));
            }
        }

        /// <summary>
        /// Draws a finger across the Skia view through the points given (in the view's pixels), as its renderer tells
        /// it the finger's touches on the main thread: pressed at the first, moved through the others, released at the last.
        /// </summary>
        public static Task DrawAsync(SkiaSharp.Views.Forms.ISKGLViewController view, params SkiaSharp.SKPoint[] points) =>
            OnMainThreadAsync(() =>
            {
                for (var i = 0; i < points.Length; i++)
                {
                    var action = i == 0 ? SkiaSharp.Views.Forms.SKTouchAction.Pressed : i == points.Length - 1 ? SkiaSharp.Views.Forms.SKTouchAction.Released : SkiaSharp.Views.Forms.SKTouchAction.Moved;
                    view.OnTouch(new SkiaSharp.Views.Forms.SKTouchEventArgs(1, action, points[i], action != SkiaSharp.Views.Forms.SKTouchAction.Released));
                }
            });

        /// <summary>Presses the button of the dialog shown that reads so (of the kind given, if any), once it shows, as a user does.</summary>
        public static async Task PressAsync(string text, DialogButtonType? which = null)
        {
            Button Shown() => global::Android.App.Dialog.Shown.OfType<AlertDialog>()
                .SelectMany(d => (which is { } w ? new[] { w } : new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral }).Select(w => d.GetButton((int)w)))
                .FirstOrDefault(b => b?.Text == text);
            for (var i = 0; i < 300 && Shown() == null; i++)
                await Task.Delay(100);
            var button = Shown();
            await OnMainThreadAsync(() => button.PerformClick());
        }

        /// <summary>Taps the item that reads so in the list of the dialog shown, once it shows, as a user does.</summary>
        public static async Task PressItemAsync(string text)
        {
            AlertDialog Shown() => global::Android.App.Dialog.Shown.OfType<AlertDialog>()
                .LastOrDefault(d => d.ListView?.Adapter is { } items && Enumerable.Range(0, items.Count).Any(i => items.GetItem(i).ToString() == text && items.IsEnabled(i)));
            for (var i = 0; i < 300 && Shown() == null; i++)
                await Task.Delay(100);
            var list = Shown().ListView;
            var position = Enumerable.Range(0, list.Adapter.Count).First(i => list.Adapter.GetItem(i).ToString() == text);
            await OnMainThreadAsync(() => list.PerformItemClick(null, position, position));
        }

        /// <summary>
        /// Taps the card of the document named so on the page on top, once its tap can run: it opens (or picks) the
        /// document; one not yet downloaded is downloaded by a first tap, and tapped again once it can be opened.
        /// </summary>
        public async Task TapDocumentAsync(string name)
        {
            BaseDocumentCollectionItemContentView Card()
            {
                var views = Views;
                return views.OfType<BaseDocumentCollectionItemContentView>().FirstOrDefault(c => views.OfType<Label>().Any(l => l.Text == name && l.BindingContext == c));
            }

            async Task TapCardAsync() => await TapGestureAsync(Views.OfType<TapGestureRecognizer>().First(g => g.BindingContext == Card()).Command);

            await ShownAsync<Page>(_ => Card() is { } card && (card.SelectCommand?.CanExecute(null) == true || card.DownloadCommand?.CanExecute(null) == true));
            if (Card().SelectCommand?.CanExecute(null) != true)
            {
                await TapCardAsync();
                await ShownAsync<Page>(_ => Card()?.SelectCommand?.CanExecute(null) == true);
            }

            await TapCardAsync();
        }

        /// <summary>Opens the Links field of the form in the inline editor on top: its links.</summary>
        public async Task<ViewEditAllTypeLinkViewModel> FormLinksAsync()
        {
            FormViewerInlineLinkFieldViewModel Field() => Views.Select(v => v.BindingContext).OfType<FormViewerInlineLinkFieldViewModel>().FirstOrDefault();
            await ShownAsync<FormViewerContentPage>(_ => Field() != null);
            await TapAsync(Field().EditCommand);
            return (await ShownAsync<ViewEditAllTypeLinkContentPage>(p => p.ViewModel != null)).ViewModel;
        }

        /// <summary>
        /// Picks the document named so from the document repository for the links field shown (its documents button, the
        /// repository picked as their source, the cards of the folders named before it and its own tapped): the preview of the documents to link.
        /// </summary>
        public async Task<LinkDocumentListPreviewViewModel> PickRepositoryDocumentAsync(ViewEditAllTypeLinkViewModel links, params string[] names)
        {
            await TapAsync(links.LinkNewDocumentsCommand);
            await PressItemAsync(global::Presentation.Resources.i18n.Strings.LinkFieldViewEditDocumentLinkViewModelDocumentSourceDialogDocumentRepositoryOptionTitle);
            await ShownAsync<Page>(p => p.Parent is DocumentRepositoryTabbedPage);
            foreach (var name in names)
            {
                await TapDocumentAsync(name);
            }

            return (await ShownAsync<LinkDocumentListPreviewContentPage>(p => p.ViewModel != null)).ViewModel;
        }

        /// <summary>Links the document named so from the document repository to the links field shown: the field's page closes.</summary>
        public async Task LinkRepositoryDocumentAsync(ViewEditAllTypeLinkViewModel links, string name)
        {
            await TapAsync((await PickRepositoryDocumentAsync(links, name)).LinkDocumentsCommand);
            await ShownAsync<Page>(p => p is not (ViewEditAllTypeLinkContentPage or LinkDocumentListPreviewContentPage));
        }

        /// <summary>Opens the more-actions menu of the page on top and taps its item bound to the command, once the item shows.</summary>
        public async Task TapMenuItemAsync(ICommand command)
        {
            TalreRen.Toolkit.XF.Controls.Menu.MenuItem Item() => Views.Select(v => v.BindingContext).OfType<TalreRen.Toolkit.XF.Controls.Menu.MenuItem>().FirstOrDefault(i => i.Command == command);
            await TapAsync(Views.OfType<ImageButton>().Single(b => b.Behaviors.OfType<ShowPopupOnClickBehavior>().Any(p => p.PopupPage is MenuPopupPage)).Command);
            // A user waits until the item's command can run (its view shows, enabled, then).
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

        /// <summary>Opens the side menu, as the drawer's toggle does on the main thread.</summary>
        public void OpenSideMenu() => OnMainThread(() => ((FlyoutPage)((NavigationPage)Application.Current.MainPage).CurrentPage).IsPresented = true);

        /// <summary>Opens the side menu (the drawer's toggle), then its Tools, and taps the tool of the title given.</summary>
        public async Task TapToolAsync(string title)
        {
            OpenSideMenu();
            Expander Tools() => Views.OfType<Expander>().SingleOrDefault(e => (e.BindingContext as MenuItemViewModel)?.Title == Strings.MenuItemToolsTitle);
            await ShownAsync<MainSideMenuContentPage>(_ => Tools() != null);
            var tools = Tools();
            if (!tools.IsExpanded)
                await OnMainThreadAsync(() => tools.Header.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(tools.Header));
            MenuItemViewModel Tool() => Views.Select(v => v.BindingContext).OfType<MenuItemViewModel>().FirstOrDefault(m => m.Title == title);
            await ShownAsync<MainSideMenuContentPage>(_ => Tool() != null);
            await TapAsync(Tool().OnClickCommand);
        }

        /// <summary>
        /// Switches the feature preview of the name given on or off from the side menu's Tools, Feature preview, as a
        /// user toggles its switch, and goes back once it is kept, closing the side menu.
        /// </summary>
        public async Task SwitchFeaturePreviewAsync(string name, bool on)
        {
            await TapToolAsync(Strings.MenuItemFeaturePreviewTitle);
            Switch Switch() => Views.OfType<Switch>().FirstOrDefault(s => (s.BindingContext as IFeaturePreviewViewModel)?.Name == name);
            var page = await ShownAsync<FeaturePreviewListContentPage>(_ => Switch() != null);
            var preview = (IFeaturePreviewViewModel)Switch().BindingContext;
            await OnMainThreadAsync(() => Switch().IsToggled = on);
            await ShownAsync<FeaturePreviewListContentPage>(_ => preview.IsEnabled == on);
            await TapAsync(page.ViewModel.BackCommand);
            await ShownAsync<MainSideMenuContentPage>();
            OnMainThread(() => ((FlyoutPage)((NavigationPage)Application.Current.MainPage).CurrentPage).IsPresented = false);
        }

        /// <summary>The activity is paused, stopped and destroyed, as when the user leaves the app.</summary>
        public void Dispose()
        {
            OnMainThread(() =>
            {
                _instrumentation.CallActivityOnPause(_mainActivity);
                _instrumentation.CallActivityOnStop(_mainActivity);
                _instrumentation.CallActivityOnDestroy(_mainActivity);
                // The process ends with its last activity: its dialogs (left shown, a later test's press would find
                // them first) and popups go with it.
                lock (global::Android.App.Dialog.Shown)
                {
                    global::Android.App.Dialog.Shown.Clear();
                }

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

                return true;
            });
            // Nor is the main thread the test run's after it: a test without a program runs Forms and ReactiveUI on its
            // own thread, as before any program started.
            Xamarin.Forms.Headless.HeadlessPlatformServices.MainThread = null;
            ReactiveUI.RxApp.MainThreadScheduler = TestRunsMainThreadScheduler;
            Splat.ModeDetector.OverrideModeDetector(new Splat.DefaultModeDetector());
            WorkRanOut();
        }

        /// <summary>
        /// Lets the work the ended program left queued run out before the next one starts, as a device's process ends with
        /// its app: a view of this one bound on the thread pool while the next app loads its resources finds none of them
        /// (Application.Current is the next app from its constructor on).
        /// </summary>
        private static void WorkRanOut()
        {
            System.Threading.SpinWait.SpinUntil(() => System.Threading.ThreadPool.PendingWorkItemCount == 0, 2000);
            System.Threading.Thread.Sleep(500);
        }

        /// <summary>The app's process, which no test runner runs.</summary>
        private sealed class AppProcess : Splat.IModeDetector
        {
            public bool? InUnitTestRunner() => false;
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
