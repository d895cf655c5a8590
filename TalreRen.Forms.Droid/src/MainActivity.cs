/*
 * Hosts the Xamarin.Forms app in one Android activity. OnCreate applies the theme, initializes the
 * platform libraries in order and loads the app. It then runs bootstrapping, first-page navigation
 * and notification handling on a background task. A startup failure is logged if a logger
 * resolves, shown as an error toast and followed by the diagnostic page. Other activity callbacks
 * are forwarded to their services, and touches pass through DispatchTouch subscribers before
 * normal dispatch.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using ApplicationService.Android;
using ApplicationService.Android.Device;
using ApplicationService.Android.Message;
using ApplicationService.Android.UI;
using ApplicationService.Contract.Message;
using CarouselView.FormsPlugin.Droid;
using Common.Contract.Logger;
using Presentation.UI.Generic.Contract.DashboardViewer;
using Presentation.UI.Generic.Contract.FormTemplateViewer;
using Presentation.UI.Generic.Contract.FormViewer;
using Presentation.UI.Generic.Contract.ImageViewer;
using Presentation.UI.Generic.Contract.PlanViewer;
using Presentation.Contract.Factory.ToastMessage;
using TalreRen.Forms.Droid.Helper;
using TalreRen.Forms.Droid.Initializer;
using TalreRen.Forms.Droid.Manager;
using TalreRen.Forms.Droid.Renderers.DocumentPreview;
using TalreRen.Forms.Droid.Renderers.WebView;
using Plugin.PushNotification;
using Common.IoC.Contract;
using NativeMedia;
using Presentation.Resources.i18n;
using TalreRen.Toolkit.XF.Platforms.Droid;
using TalreRen.Toolkit.XF.Platforms.Droid.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ApplicationService.Contract.File;
using System.Collections.Generic;

namespace TalreRen.Forms.Droid
{
    [IntentFilter(new string[] {"ACTION_XE_APP_ACTION"}, Categories = new string[]
    {
        Intent.CategoryDefault
    })]
    [Activity(Label = "@string/app_name",
        Theme = "@style/MainLightTheme",
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize,
        HardwareAccelerated = true,
        LaunchMode = LaunchMode.SingleTask,
        Exported = false)]
    public class MainActivity : FormsAppCompatActivity,
                                IDispatchTouchEventInterceptorActivity
    {
        // Set in OnCreate after base.OnCreate and reset to null in OnDestroy, so it is null before
        // creation and after destruction.
        public static MainActivity Instance { get; private set; }

        // Intent extra name. When it is true on the launching intent, HandleNotificationIntent
        // hands that intent to the push notification manager.
        public const string StartedFromNotificationExtraKey = "StartedFromNotificationExtraKey";

        // Raised after base.OnDestroy and before Instance is cleared.
        public event EventHandler Destroyed;

        // DispatchTouchEvent calls subscribers in order, and the first one that marks the event
        // handled stops the rest and normal dispatch.
        public event EventHandler<DispatchTouchEventInteceptorEvent> DispatchTouch;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Layout resources are set before base.OnCreate, as the Forms AppCompat activity
            // expects.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            // The theme is applied before base.OnCreate so the activity's views are created with
            // it.
            ThemeHelper.Instance.ApplyTheme(this);

            base.OnCreate(savedInstanceState);

            Instance = this;

            // Needs to be called before initializing the app
            TalreRen.Toolkit.XF.Platforms.Droid.Initializer.Init(this, savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            FormsMaterial.Init(this, savedInstanceState);

            Services.Init();

            Rg.Plugins.Popup.Popup.Init(this);
            CarouselViewRenderer.Init();

            NativeMedia.Platform.Init(this, savedInstanceState);

            // The Forms app object comes from the process-wide Application, cast to MainApp.
            var app = ((MainApp) Application).App;

            LoadApplication(app);

            var appActionManager = AppActionManager.Instance;

            // The returned task is not awaited, so startup continues while the actions are being
            // set.
            appActionManager.SetActionsAsync();

            //if launched from AppAction
            if (appActionManager.IsLaunchedFromAppAction(Intent, out var action))
            {
                // A launch through the diagnostics app action shows the diagnostic page and
                // returns early. Bootstrapping, first-page navigation and notification handling
                // are then skipped for that launch.
                if (action == "app_diagnostics")
                {
                    app.ShowAppDiagnosticPage();
                    return;
                }
            }

            // Bootstrapping runs on a thread-pool thread. An exception thrown here faults the task
            // and is handled in the continuation below.
            Task.Run(() =>
            {
                app.AppBootstrapper.Init(c =>
                {
                    InitializeComponents(c);

                    if (c.TryResolve<IEnumerable<IBoostrapperAppInitializer>>(out var boostrapperAppInitializers))
                    {
                        // Initializers run from highest to lowest Priority. If the collection
                        // cannot be resolved, this step is skipped.
                        foreach (var boostrapperAppInitializer in boostrapperAppInitializers.OrderByDescending(x=>x.Priority))
                        {
                            boostrapperAppInitializer.Init();
                        }
                    }
                }); ;
                // Runs only after Init returns, so components and initializers are set up before
                // the first page is shown.
                app.AppBootstrapper.NavigateToFirstPage();

                // Uses the activity's launching Intent, after navigation has completed.
                HandleNotificationIntent();
            })
            .ContinueWith(t =>
            {
                // The continuation runs on success and on failure. A null Exception means success,
                // and nothing more is done.
                if (t.Exception == null)
                {
                    return;
                }

                // Logging is best effort: any failure while resolving or writing the log is
                // swallowed, so the toast and diagnostic page still appear.
                try
                {
                    if (app.AppBootstrapper.Container.TryResolve(out ILoggerService loggerService))
                    {
                        loggerService.GetLogger<MainActivity>(this).Fatal(t.Exception?.ToString());
                    }
                } catch{}

                // The toast service gets a delegate that returns this activity. It shows the
                // localized startup error for five seconds.
                new AndroidToastMessageService(() => this).Show(new ToastConfiguration.Builder
                                                                {
                                                                    Duration = TimeSpan.FromSeconds(5),
                                                                    Message = Strings.AppCannotStartErrorMessage,
                                                                    ToastType = ToastType.Error
                                                                }.Build());
                // After a startup failure, the diagnostic page is shown in place of the normal
                // first page.
                app.ShowAppDiagnosticPage();

            });
        }

        protected override void OnResume()
        {
            base.OnResume();
            Xamarin.Essentials.Platform.OnResume(this);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            Xamarin.Essentials.Platform.OnNewIntent(intent);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Xamarin.Essentials receives the permission results before the base activity does.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnBackPressed()
        {
            // Open popups get the back press first. base.OnBackPressed is passed as the action to
            // run when no popup consumes it.
            Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed);
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // Forwarded after the base handler so system UI styling can follow changes, such as
            // UiMode, that this activity handles itself through ConfigurationChanges.
            AndroidSystemUIStyleService.GetInstance().OnConfigurationChanged(newConfig);
        }

        public override void OnTrimMemory(TrimMemory level)
        {
            base.OnTrimMemory(level);
            AndroidDeviceMemoryService.Instance.OnTrimMemory(level);
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
            AndroidDeviceMemoryService.Instance.OnLowMemory();
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            var evt = new DispatchTouchEventInteceptorEvent(ev);

            // GetInvocationList yields each subscriber separately so the loop can stop early. With
            // no subscribers, an empty sequence is used.
            foreach (var dispatchTouchEvent in DispatchTouch?.GetInvocationList() ?? Enumerable.Empty<Delegate>())
            {
                if (dispatchTouchEvent is EventHandler<DispatchTouchEventInteceptorEvent> handler)
                {
                    handler(this, evt);

                    if (evt.IsHandled)
                    {
                        return true;
                    }
                }
            }

            // Reached when there are no subscribers or none marked the event handled.
            return base.DispatchTouchEvent(ev);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Raised after the base teardown so subscribers see a fully destroyed activity.
            Destroyed?.Invoke(this, EventArgs.Empty);

            Instance = null;
        }

        // Runs inside the bootstrapper Init callback, before the registered initializers. It
        // copies factories and services resolved from the container into static properties of the
        // renderers.
        private void InitializeComponents(IContainer container)
        {
            // Each factory takes a Context and the native WebView and returns the delegate for
            // that viewer.
            AndroidPlanViewerWebViewRenderer.PlanViewerWebViewDelegateFactory = container.Resolve<Func<Context, global::Android.Webkit.WebView, IPlanViewerWebViewDelegate>>();
            AndroidDashboardViewerWebViewRenderer.DashboardViewerWebViewDelegateFactory = container.Resolve<Func<Context, global::Android.Webkit.WebView, IDashboardViewerWebViewDelegate>>();
            AndroidFormAutoFillEditorWebViewRenderer.FormAutoFillEditorWebViewDelegateFactory = container.Resolve<Func<Context, global::Android.Webkit.WebView, IFormAutoFillEditorWebViewDelegate>>();
            AndroidFormHistoryViewerWebViewRenderer.FormHistoryViewerWebViewDelegateFactory = container.Resolve<Func<Context, global::Android.Webkit.WebView, IFormHistoryViewerWebViewDelegate>>();
            AndroidFormViewerWebViewRenderer.FormViewerWebViewDelegateFactory = container.Resolve<Func<Context, global::Android.Webkit.WebView, IFormViewerWebViewDelegate>>();
            AndroidFormTemplateViewerWebViewRenderer.FormTemplateViewerWebViewDelegateFactory = container.Resolve<Func<Context, global::Android.Webkit.WebView, IFormTemplateViewerWebViewDelegate>>();
            AndroidPanoramaImageViewerWebViewRenderer.PanoramaImageViewerWebViewDelegateFactory = container.Resolve<Func<Context, global::Android.Webkit.WebView, IPanoramaImageViewerWebViewDelegate>>();

            // The document preview renderer gets a file service and snackbar services rather than
            // a WebView delegate factory.
            AndroidGenericDocumentPreviewContentViewRenderer.FileService =  container.Resolve<IFileService>();
            AndroidGenericDocumentPreviewContentViewRenderer.SnackbarMessageService = container.Resolve<ISnackbarMessageService>();
            AndroidGenericDocumentPreviewContentViewRenderer.SnackbarMessageConfigurationFactory = container.Resolve<ISnackbarMessageConfigurationFactory>();
        }

        private void HandleNotificationIntent()
        {
            // A missing extra defaults to false, so ordinary launches skip push processing.
            if (Intent.GetBooleanExtra(StartedFromNotificationExtraKey, false))
            {
                PushNotificationManager.ProcessIntent(this, Intent, true);
            }
        }
    }
}
