/*
 * Shows an alert dialog built from a DialogConfiguration and completes asynchronously with the
 * chosen button, or with an empty DialogResult when the dialog is dismissed. ShowAsync builds an
 * AppCompat AlertDialog on the calling thread, then creates and shows it on the UI thread. It
 * awaits a TaskCompletionSource that the button callbacks, the item handler and the dismiss
 * listener all complete; TrySetResult keeps only the first result, so a dismiss after a click does
 * not overwrite it. Nested classes adapt delegates and flags to Android's dialog callbacks. A list
 * adapter decorator enables or disables option-picker rows from each button's IsEnabled stream,
 * and its subscription is disposed once the result is known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using ApplicationService.Contract.Dialog;
using ApplicationService.Android.Extension;
using Common.Contract.Logger;
using AndroidX.AppCompat.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Android.Database;
using ReactiveUI;

namespace ApplicationService.Android.Dialog
{
    public class AndroidDialogService : IDialogService
    {
        #region Fields

        /// <summary>
        /// The provider is called once per ShowAsync, and the returned context both builds and
        /// hosts that dialog.
        /// </summary>
        private readonly Func<global::Android.Content.Context> _contextProvider;
        private readonly ILogger _logger;

        #endregion

        #region Constructors

        public AndroidDialogService(ILogger logger, Func<global::Android.Content.Context> contextProvider)
        {
            _logger = logger;
            _contextProvider = contextProvider;
        }

        #endregion

        #region IDialog implementation

        public async Task<DialogResult> ShowAsync(DialogConfiguration dialogConfiguration)
        {
            var tcs = new TaskCompletionSource<DialogResult>();
            var context = _contextProvider();

            var dialogBuilder =
                new AndroidX.AppCompat.App.AlertDialog.Builder(context);
            var disposables = new CompositeDisposable();

            dialogBuilder
                .SetTitle(dialogConfiguration.Title)
                .SetOnDismissListener(new OnDismissListener(() => { tcs.TrySetResult(new DialogResult()); }));

            // Auto picks RequireAcknowledgement for up to two buttons and OptionPicker for three or more, so three
            // buttons under Auto become a list, not a neutral button.
            var type = dialogConfiguration.Type is DialogConfiguration.DialogType.Auto
                ? dialogConfiguration.Buttons.Count() <= 2
                    ? DialogConfiguration.DialogType.RequireAcknowledgement
                    : DialogConfiguration.DialogType.OptionPicker
                : dialogConfiguration.Type;

            // The message is skipped for option pickers because Android's AlertDialog does not
            // show an item list alongside a message.
            if (type != DialogConfiguration.DialogType.OptionPicker)
            {
                dialogBuilder.SetMessage(dialogConfiguration.Message);
            }

            switch (type)
            {
                // Unknown throws before anything is shown. A type value not handled by this switch
                // gets only the title and message, with no buttons.
                case DialogConfiguration.DialogType.Unknown:
                    throw new Exception($"Cannot render a dialog with type {type}");
                case DialogConfiguration.DialogType.RequireAcknowledgement:
                {
                    // Acknowledgement dialogs map the first three buttons to positive, negative and
                    // neutral; any further buttons are not shown.
                    var positiveButton = dialogConfiguration.Buttons.FirstOrDefault();
                    if (positiveButton is not null)
                    {
                        dialogBuilder
                            .SetPositiveButton(positiveButton.Title, (s, arg) =>
                            {
                                tcs.TrySetResult(new DialogResult {ButtonClicked = positiveButton});
                            });
                    }

                    var negativeButton = dialogConfiguration.Buttons.Skip(1).FirstOrDefault();
                    if (negativeButton is not null)
                    {
                        dialogBuilder
                            .SetNegativeButton(negativeButton.Title, (s, arg) =>
                            {
                                tcs.TrySetResult(new DialogResult {ButtonClicked = negativeButton});
                            });
                    }

                    var otherButton = dialogConfiguration.Buttons.Skip(2).FirstOrDefault();
                    if (otherButton is not null)
                    {
                        dialogBuilder
                            .SetNeutralButton(otherButton.Title, (s, arg) =>
                            {
                                tcs.TrySetResult(new DialogResult {ButtonClicked = otherButton});
                            });
                    }

                    break;
                }

                case DialogConfiguration.DialogType.OptionPicker:
                {
                    // Titles are listed in Buttons order, and the clicked index a.Which is mapped
                    // back with ElementAt. The Buttons sequence must therefore yield the same
                    // order each time it is enumerated.
                    dialogBuilder.SetItems(dialogConfiguration.Buttons.Select(b => b.Title).ToArray(), (s, a) =>
                    {
                        tcs.TrySetResult(new DialogResult
                        {
                            ButtonClicked = dialogConfiguration.Buttons.ElementAt(a.Which)
                        });
                    });
                    break;
                }
            }

            // Logs the configured type, which may still be Auto rather than the resolved type.
            _logger.Info($"Present {dialogConfiguration.Type} dialog");
            context.RunOnUiThread(() =>
            {
                var dialog = dialogBuilder.Create();
                dialog.Show();
                // SetCanceledOnTouchOutside and the key listener both take IsDismissable, so a
                // non-dismissable dialog ignores outside taps and the back key.
                dialog.SetCanceledOnTouchOutside(dialogConfiguration.IsDismissable);
                dialog.SetOnKeyListener(new OnKeyListener(dialogConfiguration.IsDismissable));

                if (type == DialogConfiguration.DialogType.OptionPicker)
                {
                    var listView = dialog.ListView;
                    var adapter =
                        new ListViewAdapterDecorator(listView.Adapter);

                    // The IsEnabled observables of all buttons are combined into one list of
                    // flags, indexed like the list rows, and each new combination is pushed to the
                    // adapter on the main thread. CombineLatest emits only after every button's
                    // stream has produced a value, so until then every row reports disabled.
                    dialogConfiguration.Buttons
                        .Select(b => b.IsEnabled)
                        .CombineLatest()
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Subscribe(adapter.UpdateStates)
                        .DisposeWith(disposables);

                    // The decorator replaces the dialog's own adapter, forwarding everything to
                    // the original except the enabled state.
                    listView.Adapter = adapter;
                }
            });

            // Once a result exists, the state subscription is disposed so later IsEnabled changes
            // no longer reach the adapter.
            var result = await tcs.Task;
            disposables.Dispose();

            return result;
        }

        /// <summary>
        /// Returning true from OnKey consumes the event. When the dialog is not dismissable, Back
        /// never reaches it; all other keys pass through.
        /// </summary>
        private class OnKeyListener : Java.Lang.Object, global::Android.Content.IDialogInterfaceOnKeyListener
        {
            private readonly bool _dismissOnBackPress;

            public OnKeyListener(bool dismissOnBackPress)
            {
                _dismissOnBackPress = dismissOnBackPress;
            }

            #region IDialogInterfaceOnKeyListener implementation

            public bool OnKey(IDialogInterface? dialog, [GeneratedEnum] Keycode keyCode, KeyEvent? e)
            {
                if (!_dismissOnBackPress && keyCode == Keycode.Back)
                {
                    return true; /* Back button is blocked */
                }

                return false;
            }

            #endregion
        }

        /// <summary>
        /// Wraps the AlertDialog's list adapter and takes the enabled state from the latest button
        /// flags. AreAllItemsEnabled returns false so the ListView asks IsEnabled for each
        /// position.
        /// </summary>
        private class ListViewAdapterDecorator : Java.Lang.Object, IListAdapter
        {
            private readonly IListAdapter _listAdapter;
            private IList<bool>? _buttonStates;
            private DataSetObserver? _dataSetObserver;

            public ListViewAdapterDecorator(IListAdapter listAdapter)
            {
                _listAdapter = listAdapter;
            }

            #region IAdapter, IListAdapter implementation

            public int Count => _listAdapter.Count;
            public bool HasStableIds => _listAdapter.HasStableIds;

            public bool IsEmpty => _listAdapter.IsEmpty;

            public int ViewTypeCount => _listAdapter.ViewTypeCount;

            public bool AreAllItemsEnabled()
            {
                return false;
            }

            public Java.Lang.Object? GetItem(int position)
            {
                return _listAdapter.GetItem(position);
            }

            public long GetItemId(int position)
            {
                return _listAdapter.GetItemId(position);
            }

            public int GetItemViewType(int position)
            {
                return _listAdapter.GetItemViewType(position);
            }

            public global::Android.Views.View? GetView(int position, global::Android.Views.View? convertView, ViewGroup? parent)
            {
                var view = _listAdapter.GetView(position, convertView, parent);

                // Setting Enabled on each returned row view keeps its visual state in line with
                // IsEnabled.
                view.Enabled = IsEnabled(position);

                return view;
            }

            public bool IsEnabled(int position)
            {
                // Before any flags arrive, every position reports disabled.
                if (_buttonStates is null || _buttonStates.Count < position)
                {
                    return false;
                }

                return _buttonStates[position];
            }

            /// <summary>
            /// Stores the newest flags and calls OnChanged on the remembered observer so the
            /// ListView rebinds its rows with the new states.
            /// </summary>
            public void UpdateStates(IList<bool> states)
            {
                _buttonStates = states;
                _dataSetObserver?.OnChanged();
            }

            /// <summary>
            /// Only the most recently registered observer is kept for UpdateStates, while every
            /// registration is still forwarded to the wrapped adapter.
            /// </summary>
            public void RegisterDataSetObserver(DataSetObserver? observer)
            {
                _dataSetObserver = observer;
                _listAdapter.RegisterDataSetObserver(observer);
            }

            public void UnregisterDataSetObserver(DataSetObserver? observer)
            {
                if (_dataSetObserver == observer)
                {
                    _dataSetObserver = null;
                }

                _listAdapter.UnregisterDataSetObserver(observer);
            }

            #endregion
        }

        /// <summary>
        /// Adapts a .NET Action to Android's dismiss callback; ShowAsync uses it to complete the
        /// task with a result that has no button.
        /// </summary>
        private sealed class OnDismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
        {
            private readonly Action _action;

            public OnDismissListener(Action action)
            {
                _action = action;
            }

            #region IDialogInterfaceOnDismissListener implementation

            public void OnDismiss(IDialogInterface? dialogInterface)
            {
                _action();
            }

            #endregion
        }

        #endregion
    }
}
