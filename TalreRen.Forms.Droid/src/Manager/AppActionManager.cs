using System.Threading.Tasks;
using Android.Content;
using Presentation.Resources.i18n;
using Xamarin.Essentials;

namespace TalreRen.Forms.Droid.Manager
{
    /// <summary>
    /// The app's shortcuts (app actions): sets them in the current language and tells whether an
    /// intent started the activity from one of them.
    /// </summary>
    public class AppActionManager
    {
        /// <summary>
        /// The intent action of a shortcut, the one MainActivity's intent filter matches.
        /// </summary>
        public const string AppActionIntentAction = "ACTION_XE_APP_ACTION";
        public const string AppActionIdExtraKey = "EXTRA_XE_APP_ACTION_ID";
        public const string AppDiagnosticsActionId = "app_diagnostics";

        private static AppActionManager _instance;

        private AppActionManager()
        {
        }

        public static AppActionManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AppActionManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Replaces the shortcuts, so their titles follow the language of the moment.
        /// </summary>
        public Task SetActionsAsync()
        {
            return AppActions.SetAsync(new AppAction(AppDiagnosticsActionId, Strings.AppDiagnosticAppActionTitle));
        }

        public bool IsLaunchedFromAppAction(Intent intent, out string action)
        {
            action = intent?.Action == AppActionIntentAction ? intent.GetStringExtra(AppActionIdExtraKey) : null;

            return action != null;
        }
    }
}
