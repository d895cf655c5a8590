// Stands in for Xamarin.Forms' FormsAppCompatActivity: LoadApplication makes the app current and shows its main
// page (and each page shown after it: a new main page, a modal page, a popup), and the activity's lifecycle
// starts, sends to sleep and resumes the app.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AColor = Android.Graphics.Color;
using FormsApplication = Xamarin.Forms.Application;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        private FormsApplication _application;
        private Platform _platform;
        private readonly List<Page> _popups = new List<Page>();
        private bool _started;
        private bool _sleeping;

        /// <summary>
        /// The layout of the tab bar the app's tabbed pages show.
        /// </summary>
        public static int TabLayoutResource { get; set; }

        /// <summary>
        /// The layout of the toolbar the app's navigation pages show.
        /// </summary>
        public static int ToolbarResource { get; set; }

        /// <summary>
        /// The window gets its decor view, the frame around the app's content.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Window.DecorView ??= new FrameLayout(this);
        }

        protected void LoadApplication(FormsApplication application)
        {
            if (application == null)
            {
                throw new ArgumentNullException(nameof(application));
            }

            if (_application != null)
            {
                _application.PropertyChanged -= OnApplicationPropertyChanged;
                _application.PageAppearing -= OnPageAppearing;
                _application.PageDisappearing -= OnPageDisappearing;
            }

            FormsApplication.Current = application;
            _application = application;
            _platform = new Platform(this);
            application.NavigationProxy.Inner = _platform;
            application.PropertyChanged += OnApplicationPropertyChanged;
            application.PageAppearing += OnPageAppearing;
            application.PageDisappearing += OnPageDisappearing;
            ShowMainPage();
        }

        public void SetStatusBarColor(AColor color) => Window.SetStatusBarColor(color);

        protected override void OnStart()
        {
            base.OnStart();
            if (!_started)
            {
                _started = true;
                _application?.SendStart();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_sleeping)
            {
                _sleeping = false;
                _application?.SendResume();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (_started && !_sleeping)
            {
                _sleeping = true;
                _application?.SendSleep();
            }
        }

        protected override void OnDestroy()
        {
            if (_application != null)
            {
                _application.PropertyChanged -= OnApplicationPropertyChanged;
                _application.PageAppearing -= OnPageAppearing;
                _application.PageDisappearing -= OnPageDisappearing;
                if (_application.MainPage != null)
                {
                    Platform.DisposeRenderer(_application.MainPage);
                }
            }

            base.OnDestroy();
        }

        private void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FormsApplication.MainPage))
            {
                ShowMainPage();
            }
        }

        /// <summary>
        /// The main page is the activity's content, laid out over the screen; the one it replaces loses its renderers,
        /// and the modals shown over it go.
        /// </summary>
        private void ShowMainPage()
        {
            var page = _application.MainPage;
            var current = ContentView as IVisualElementRenderer;
            _platform.RemoveModals();
            SetContentView(page == null ? null : Platform.ShowPage(page, this).View);
            if (page != null)
            {
                Platform.LayoutRootPage(page);
            }

            if (current?.Element != null && current.Element != page)
            {
                Platform.DisposeRenderer(current.Element);
            }
        }

        /// <summary>
        /// A page appearing outside the main page's tree (a popup) gets its renderers and, as the popup plugin adds
        /// it to the decor view, joins the window over the content, laid out over the screen.
        /// </summary>
        private void OnPageAppearing(object sender, Page page)
        {
            var view = Platform.ShowPage(page, this).View;
            if (view.Parent == null && page.Parent is FormsApplication)
            {
                _popups.Add(page);
                Window.AddContentView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
                Platform.LayoutRootPage(page);
            }
        }

        /// <summary>
        /// A popup disappearing leaves the window and loses its renderers.
        /// </summary>
        private void OnPageDisappearing(object sender, Page page)
        {
            if (_popups.Remove(page))
            {
                ((ViewGroup)Window.DecorView).RemoveView(Platform.GetRenderer(page).View);
                Platform.DisposeRenderer(page);
            }
        }
    }
}
