/*
 * Base for ReactiveUI fragments that can show as a page or a dialog. It inflates the given layout
 * and sets up the host activity's toolbar when shown in a MasterDetailActivity. It calls the
 * subclass's InitUI and SetLocalizedText either on each activation or, when IsActivable is false,
 * once per created view. It also keeps a collection of action-bar menu items whose changes rebuild
 * the options menu, and routes the dialog's back key to OnBackPressed.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using ApplicationService.Android.Extension;
using ReactiveUI;
using ReactiveUI.AndroidX;
using System;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace ApplicationService.Android.View
{
    public abstract class BaseFragment<T> : ReactiveDialogFragment<T>, IPageFragment, IDialogInterfaceOnKeyListener
    where T : class
    {
        private CompositeDisposable? _uiDisposables;
        private readonly int _layoutResourceId;
        private ObservableCollection<MenuItem> _actionBarMenuItems = default!;

        protected BaseFragment(int layoutResourceId)
        {
            _layoutResourceId = layoutResourceId;
            // IsActivable is read here in the constructor. With activation, InitUI gets
            // disposables that are released on deactivation, and both methods run again on each
            // activation.
            if (IsActivable)
            {
                this.WhenActivated(me => {
                  InitUI(me);
                   SetLocalizedText();
              });        
            }
        }

        protected virtual bool IsActivable => true;

        public ModalPresentationMode ModalPresentationMode { get; set; }
        public global::Android.Views.SoftInput? DialogSoftInput { get; set; }

        public ObservableCollection<MenuItem> ActionBarMenuItems => _actionBarMenuItems;
        public bool DialogCancellableOnTouchOutside { get; set; }

        public ToolbarMode ToolbarMode { get; set; } = ToolbarMode.Default;

        public override global::Android.Views.View? OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // The soft input mode is applied only when the fragment has a dialog and a mode was
            // set.
            if (Dialog != null)
            {
                if (DialogSoftInput != null)
                {
                    Dialog.Window!.SetSoftInputMode(DialogSoftInput.Value);
                }
            }

            ApplicationService.Android.View.MasterDetail.MasterDetailActivity? mda =
                Activity! as ApplicationService.Android.View.MasterDetail.MasterDetailActivity;
            // Toolbar handling is skipped when the host is not a MasterDetailActivity or the
            // fragment is shown in a dialog. Custom needs OnCreateToolbar overridden, as the base
            // version throws.
            if (mda != null && !this.IsDisplayedInDialog())
            {
                if (ToolbarMode == ToolbarMode.Custom)
                {
                    var toolbar = OnCreateToolbar(inflater, container, savedInstanceState);
                    mda.SetToolBar(toolbar);
                }
                else if (ToolbarMode == ToolbarMode.Default)
                {
                    mda.SetDefaultToolbar();
                }
                else if (ToolbarMode == ToolbarMode.None)
                {
                    mda.SetToolBar(null);
                }
            }

            // attachToRoot is false because the fragment manager adds the returned view to the
            // container.
            return inflater.Inflate(_layoutResourceId, container, false);
        }

        public override void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A new collection is made for each created view, so ActionBarMenuItems is usable only
            // after OnViewCreated, and items added to an earlier collection are dropped.
            _actionBarMenuItems = new ObservableCollection<MenuItem>();
            var disposeEvents =
                 Observable.FromEventPattern<System.Collections.Specialized.NotifyCollectionChangedEventHandler, System.Collections.Specialized.NotifyCollectionChangedEventArgs>(
                         h => _actionBarMenuItems.CollectionChanged += h,
                         h => _actionBarMenuItems.CollectionChanged -= h)
                     .Subscribe(_ =>
                     {
                         // Any add, remove or replace makes the activity rebuild its options menu
                         // from the current items.
                         Activity!.InvalidateOptionsMenu();
                     });

            // Disposes the previous view's subscription and UI disposables before replacing them.
            _uiDisposables?.Dispose();
            _uiDisposables = new CompositeDisposable(disposeEvents);

            // Without activation, InitUI runs once per created view, and its subscriptions live
            // until the next view or disposal.
            if (!IsActivable)
            {
                InitUI(_uiDisposables);
                SetLocalizedText();
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Disposing the fragment on destroy goes through Dispose(true), which also releases
            // the UI disposables.
            base.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                _uiDisposables?.Dispose();
            }
        }

        protected virtual Toolbar OnCreateToolbar(LayoutInflater inflater, ViewGroup? container,
            Bundle? savedInstanceState)
        {
            throw new NotImplementedException("As you set the ToolbarMode to custom, you need to implement this method in your fragment");
        }

        public override global::Android.App.Dialog OnCreateDialog(Bundle? savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState)!;
            dialog.SetOnKeyListener(this);
            // DialogCancellableOnTouchOutside takes effect only if set before the dialog is
            // created.
            dialog.SetCanceledOnTouchOutside(DialogCancellableOnTouchOutside);
            return dialog;
        }

        public bool OnKey(IDialogInterface? dialog, [GeneratedEnum] Keycode keyCode, KeyEvent? e)
        {
            // Only the key-up of the back key is handled. If OnBackPressed returns true the event
            // is left to the dialog; otherwise it is consumed and the dialog stays open. All other
            // keys are left to the dialog.
            if (keyCode == Keycode.Back && e!.Action == KeyEventActions.Up)
            {
                if (OnBackPressed())
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Callback for the back button pressed
        /// </summary>
        /// <returns> Return true if the rollback must be done, false if it is not</returns>
        public virtual bool OnBackPressed()
        {
            return true;
        }

        protected abstract void InitUI(CompositeDisposable disposables);       
        protected abstract void SetLocalizedText();
    }
}
