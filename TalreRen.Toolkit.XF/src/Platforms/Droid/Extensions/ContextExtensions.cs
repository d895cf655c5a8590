/*
 * Posts the action to the context's main looper so it runs on the UI thread, and returns
 * Handler.Post's result, which is true when the action was queued.
 */
using System;
using Android.Content;
using Android.OS;
using AppCompatActivity = AndroidX.AppCompat.App.AppCompatActivity;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Extensions
{
    public static class ContextExtensions
    {
        public static bool RunOnUiThread(this Context context, Action action)
        {
            return new Handler(context.MainLooper).Post(action);
        }
    }
}
