/*
 * Context helpers for posting work to the main thread and measuring the navigation bar. On Android
 * R and later the height comes from the window insets; on older versions it is inferred from the
 * difference between the usable display size and the real display size.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Common.Extension;

namespace ApplicationService.Android.Extension
{
    public static class ContextExtensions
    {
        /// <summary>
        /// Posts an action to be run on the context's main thread.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="action">The action.</param>
        /// <returns><see langword="true"/> if the action was added to the message queue successfully; <see langword="false"/> otherwise.</returns>
        public static bool RunOnUiThread(this Context context, Action action)
        {
            context.AssertNotNull(nameof(context));
            action.AssertNotNull(nameof(action));

            // A new Handler on the main looper is created per call, and Post queues the action
            // even when called from the main thread, so it runs later rather than inline.
            return new Handler(context.MainLooper).Post(action);
        }

        public static double GetNavigationBarHeight(this Context context)
        {
            // GetSystemService returns a Java object, so JavaCast is needed to use it as
            // IWindowManager.
            var windowManager = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();

            if (Build.VERSION.SdkInt >= BuildVersionCodes.R)
            {
                // Only the bottom inset is read here, whereas the older branch also checks for a
                // difference in width.
                var height = windowManager.CurrentWindowMetrics.WindowInsets.GetInsets(WindowInsets.Type.NavigationBars())
                    .Bottom;
                return height;
            }
            else
            {
                Display display;
                try
                {
                    // Context.Display may throw on these older versions, in which case the window
                    // manager's default display is used instead.
                    display = context.Display;
                }
                catch
                {
                    #pragma warning disable CA1416
                    display = windowManager.DefaultDisplay;
                    #pragma warning restore CA1416
                }

                var realDisplaySize = new Point();
                var displaySize = new Point();

                // GetSize reports the area left for the app, while GetRealSize reports the whole
                // display, so any gap between them is taken as the navigation bar.
                display.GetSize(displaySize);
                display.GetRealSize(realDisplaySize);

                // For example, a real size of 2340x1080 against a usable 2214x1080 returns 126
                // from the width; a real 1080x2340 against 1080x2214 returns 126 from the height.
                if (displaySize.X < realDisplaySize.X)
                {
                    return realDisplaySize.X - displaySize.X;
                }

                if (displaySize.Y < realDisplaySize.Y)
                {
                    return realDisplaySize.Y - displaySize.Y;
                }

                // Equal sizes mean no bar was detected.
                return 0;
            }
        }
    }
}
