/*
 * Tests that show toolkit views on an Android activity and inspect the native views and drawables
 * their renderers and effects produce. Show saves Forms' current application and ReactiveUI's
 * main-thread scheduler, starts the activity over a page holding the view, runs the check, and
 * restores both in finally. The collection attribute runs these tests in turn with the other Forms
 * tests.
 */
using System;
using Android.Graphics.Drawables;
using Android.OS;
using Google.Android.Material.TextField;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Platforms.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Program.Tests.Toolkit
{
    /// <summary>
    /// The toolkit's Android renderers and effects on the Forms platform stand-in.
    /// </summary>
    [Collection(nameof(Views.InputPopupTests))]
    public class ToolkitDroidTests
    {
        private class ToolkitActivity : FormsAppCompatActivity
        {
            /// <summary>
            /// The lifecycle calls run in the platform's order, and renderers exist only once the
            /// application is loaded.
            /// </summary>
            public void Start(Application application)
            {
                OnCreate(null);
                LoadApplication(application);
                OnStart();
                OnResume();
            }
        }

        /// <summary>
        /// Shows the view as the page of an application the toolkit's activity loads, and runs the check on it.
        /// </summary>
        private static void Show(View view, Action<ToolkitActivity> check)
        {
            var current = Application.Current;
            var mainThreadScheduler = ReactiveUI.RxApp.MainThreadScheduler;
            var activity = new ToolkitActivity();
            // Forms is initialized for the activity before it starts, which the renderers need.
            Initializer.Init(activity, null);
            try
            {
                activity.Start(new Application { MainPage = new ContentPage { Content = view } });
                check(activity);
            }
            finally
            {
                Application.Current = current;
                // Nor do the platform's main thread and scheduler stay: the tests after it run Forms and ReactiveUI on
                // their own thread.
                Xamarin.Forms.Headless.HeadlessPlatformServices.MainThread = null;
                ReactiveUI.RxApp.MainThreadScheduler = mainThreadScheduler;
            }
        }

        [Fact]
        public void CornerRadiusEffectShapesTheNativeViewOfTheShownPage()
        {
            var box = new BoxView { BackgroundColor = Color.Red };
            box.Effects.Add(new CornerRadiusEffect());
            Show(box, activity =>
            {
                // The radius is set after the page is shown, so the effect has to respond to a
                // property change on a live view.
                CornerRadiusEffect.SetCornerRadius(box, new CornerRadius(8));

                var shape = (GradientDrawable)Platform.GetRenderer(box).View.Background;
                // The native corner radii are in pixels, so the expected value is 8 converted by
                // the activity.
                Assert.Equal(activity.ToPixels(8), shape.CornerRadii[0]);
                Assert.Equal(Color.Red.ToAndroid().ToArgb(), shape.Color.ToArgb());
            });
        }

        [Fact]
        public void AMaterialEntrysFloatingLabelTakesItsColourWhileItsTextHasTheFocus()
        {
            var entry = new MaterialEntry { PlaceholderColor = Color.Blue, FloatingLabelTextColor = Color.Red };
            Show(entry, _ =>
            {
                var layout = ((ViewRenderer<Entry, TextInputLayout>)Platform.GetRenderer(entry)).Control;
                Assert.Equal(Color.Blue.ToAndroid().ToArgb(), layout.HintTextColor.DefaultColor);

                // Focusing the native text switches the hint colour from the placeholder colour to
                // the floating-label colour.
                layout.EditText.RequestFocus();

                Assert.Equal(Color.Red.ToAndroid().ToArgb(), layout.HintTextColor.DefaultColor);
                Assert.True(entry.IsFocused);
            });
        }
    }
}
