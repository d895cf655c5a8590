// Stands in for Android starting the app, and does that and no more: it makes its thread the main thread (the main
// looper's), makes the app's data folder (the PROGRAM_DATA_DIR setting; the process's home and temp folders lie in
// it, as Xamarin.Android sets them), creates MainApp and MainActivity (with the launcher intent) and calls their
// lifecycle as Android does, then runs the main thread's loop (the work the app posted meanwhile first) until
// Ctrl+C, when the activity is paused, stopped and destroyed. It prints the title and type of each page as it is
// shown.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using TalreRen.Forms.Droid;

namespace AndroidHost
{
    public static class Program
    {
        public static void Main()
        {
            Looper.PrepareMainLooper();
            var instrumentation = new Instrumentation();

            var mainApp = new MainApp(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            System.Environment.SetEnvironmentVariable("HOME", mainApp.FilesDir.Path);
            // .NET's personal folder (the app's files on Android) is Documents under the home folder here.
            System.IO.Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.DoNotVerify));
            System.Environment.SetEnvironmentVariable("TMPDIR", mainApp.CacheDir.Path);
            instrumentation.CallApplicationOnCreate(mainApp);

            var mainActivity = new MainActivity
            {
                Application = mainApp,
                Intent = new Intent(mainApp, typeof(MainActivity)).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher)
            };
            instrumentation.CallActivityOnCreate(mainActivity, null);
            Xamarin.Forms.Application.Current.PageAppearing += (_, page) =>
            {
                // A navigation page is the frame of the pages shown in it.
                if (page is not Xamarin.Forms.NavigationPage)
                {
                    Console.WriteLine($"{page.Title} ({page.GetType().FullName})");
                }
            };
            instrumentation.CallActivityOnStart(mainActivity);
            instrumentation.CallActivityOnResume(mainActivity);

            Console.CancelKeyPress += (_, e) =>
            {
                e.Cancel = true;
                Looper.MainLooper.Quit();
            };
            Looper.Loop();

            instrumentation.CallActivityOnPause(mainActivity);
            instrumentation.CallActivityOnStop(mainActivity);
            instrumentation.CallActivityOnDestroy(mainActivity);

            // The app's process ends with its last activity (the app's timers and workers with it).
            System.Environment.Exit(0);
        }
    }
}
