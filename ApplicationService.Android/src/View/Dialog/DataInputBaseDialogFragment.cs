/*
 * Provides the shared shell for modal data-entry dialogs that return a task instead of taking a
 * callback. StartInput shows the fragment on the current FragmentActivity and returns a task.
 * OnCreateView builds a title, a message, and Clear and Set buttons around a view that the
 * subclass supplies through CreateEmbeddedView. Clear completes the task with Clear, Set completes
 * it with the subclass's GetValue, and detaching completes it with Cancel; because each uses
 * TrySetResult, only the first of these takes effect. Cleanup registered in Disposables is
 * released on detach, and the soft input mode captured when the dialog is created is restored on
 * dismiss.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.DataInput;
using Common.Extension;

#pragma warning disable CA1063 // Implement IDisposable Correctly

namespace ApplicationService.Android.View.Dialog
{
    public abstract class DataInputBaseDialogFragment<T, C> : DialogFragment
        where C : IDataInputConfiguration
    {
        #region Copy & Paste Area

        private readonly IActivityManager _activityManager;
        private readonly C _configuration;
        private readonly Func<string> _clearButtonTitleProvider;
        private readonly Func<string> _setButtonTitleProvider;

        /// <summary>
        /// Created fresh by StartInput; the click handlers and OnDetach dereference it, so showing
        /// the fragment without going through StartInput leaves it null.
        /// </summary>
        private TaskCompletionSource<DataInputResult<T>> _taskCompletionSource;
        private Button _clearButton;
        private Button _setButton;
        /// <summary>
        /// Soft input mode the dialog window had when it was created, put back in OnDismiss so a
        /// subclass may change it while the dialog is shown.
        /// </summary>
        private SoftInput _originalSoftInput;
        /// <summary>
        /// Holds the button click subscriptions and anything subclasses add through Disposables;
        /// disposed in OnDetach.
        /// </summary>
        private CompositeDisposable _disposables;

        public DataInputBaseDialogFragment(
            IActivityManager activityManager,
            C configuration,
            Func<string> clearButtonTitleProvider,
            Func<string> setButtonTitleProvider)
        {
            activityManager.AssertNotNull(nameof(activityManager));
            clearButtonTitleProvider.AssertNotNull(nameof(clearButtonTitleProvider));
            setButtonTitleProvider.AssertNotNull(nameof(setButtonTitleProvider));

            _activityManager = activityManager;
            _configuration = configuration;
            _clearButtonTitleProvider = clearButtonTitleProvider;
            _setButtonTitleProvider = setButtonTitleProvider;

            _disposables = new CompositeDisposable();
        }

        protected C Configuration => _configuration;
        protected CompositeDisposable Disposables => _disposables;

        public Task<DataInputResult<T>> StartInput()
        {
            // Only a FragmentActivity exposes the SupportFragmentManager that Show needs; any
            // other activity, or none, throws.
            if (_activityManager.CurrentActivity is not FragmentActivity activity)
            {
                throw new Exception("The current activity should be a FragmentActivity");
            }

            _taskCompletionSource = new TaskCompletionSource<DataInputResult<T>>();
            Show(activity.SupportFragmentManager, "dataInputPicker");

            return _taskCompletionSource.Task;
        }

        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var rootView = inflater.Inflate(Resource.Layout.data_input_base_dialog, container, attachToRoot: false);
            var dialogContainerLinearLayout = rootView.FindViewById<LinearLayout>(Resource.Id.dialogContainerLinearLayout);

            var dialogTitleTextView = rootView.FindViewById<TextView>(Resource.Id.dialogTitleTextView);

            // There are three title cases. An empty title hides both the window title and the
            // in-layout text view. A dialog whose window still has a title bar gets the title
            // there and hides the text view. Otherwise the text view shows the title.
            if (string.IsNullOrEmpty(_configuration.Title))
            {
                Dialog?.RequestWindowFeature((int)WindowFeatures.NoTitle);
                dialogTitleTextView.Visibility = ViewStates.Gone;
            }
            else if (Dialog != null && !Dialog.Window.HasFeature(WindowFeatures.NoTitle))
            {
                Dialog.SetTitle(_configuration.Title);
                dialogTitleTextView.Visibility = ViewStates.Gone;
            }
            else
            {
                dialogTitleTextView.Text = _configuration.Title;
            }

            var dialogMessageTextView = rootView.FindViewById<TextView>(Resource.Id.dialogMessageTextView);

            if (string.IsNullOrEmpty(_configuration.Message))
            {
                dialogMessageTextView.Visibility = ViewStates.Gone;
            }
            else
            {
                dialogMessageTextView.Text = _configuration.Message;
            }

            _clearButton = rootView.FindViewById<Button>(Resource.Id.dialogClearButton);
            _clearButton.Text = _clearButtonTitleProvider?.Invoke();
            // Wrapping Click as an observable lets the handler be detached when the subscription
            // is disposed in OnDetach.
            Observable.FromEventPattern(
                h => _clearButton.Click += h,
                h => _clearButton.Click -= h)
                .Subscribe(_ =>
                {
                    _taskCompletionSource.TrySetResult(DataInputResult<T>.Clear);
                    Dismiss();
                })
                .DisposeWith(_disposables);

            _setButton = rootView.FindViewById<Button>(Resource.Id.dialogSetButton);
            _setButton.Text = _setButtonTitleProvider?.Invoke();
            Observable.FromEventPattern(
                h => _setButton.Click += h,
                h => _setButton.Click -= h)
                .Subscribe(_ =>
                {
                    // GetValue is read at click time, so the result is whatever the embedded view
                    // holds then; Dismiss later detaches the fragment, and the Cancel set there is
                    // ignored because the task is already complete.
                    _taskCompletionSource.TrySetResult(DataInputResult<T>.Set(GetValue()));
                    Dismiss();
                })
                .DisposeWith(_disposables);

            global::Android.Views.View selectionView = CreateEmbeddedView(inflater, dialogContainerLinearLayout, savedInstanceState);

            // Inflating with attachToRoot true returns the container itself, which already sits in
            // the layout, so only a view inflated unattached is added here; adding a view that
            // already has a parent would throw.
            if (selectionView.Parent is null)
            {
                dialogContainerLinearLayout.AddView(selectionView);
            }

            return rootView;
        }

        public override global::Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            _originalSoftInput = dialog.Window.Attributes.SoftInputMode;

            return dialog;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);

            if (Dialog?.Window != null)
            {
                Dialog.Window.SetSoftInputMode(_originalSoftInput);
            }
        }

        public override void OnDetach()
        {
            base.OnDetach();

            // Gives Cancel for any detach that did not pass through Clear or Set; after either
            // button this call changes nothing.
            _taskCompletionSource.TrySetResult(DataInputResult<T>.Cancel);
            _disposables.Dispose();
        }

        protected void SetIsValid(bool valid)
        {
            // The buttons exist only after OnCreateView, so calls made earlier are ignored and the
            // Set button starts enabled.
            if (_setButton is not null)
            {
                _setButton.Enabled = valid;
            }
        }

        #endregion

        /// <summary>
        /// Must build the subclass's input view for container, either attaching it there itself or
        /// returning it unattached.
        /// </summary>
        protected abstract global::Android.Views.View CreateEmbeddedView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState);
        /// <summary>
        /// Called when Set is tapped to produce the value wrapped by DataInputResult.Set.
        /// </summary>
        protected abstract T GetValue();
    }
}
