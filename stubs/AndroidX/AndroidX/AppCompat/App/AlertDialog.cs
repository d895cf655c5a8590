// Stands in for AndroidX.AppCompat.App.AlertDialog: its title, message, buttons and items are kept; a caller
// finds it shown (Dialog.Shown) and presses a button (GetButton(...).PerformClick()) or an item
// (ListView.PerformItemClick), which runs its handler and dismisses the dialog, as on Android.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public partial class AlertDialog : Android.App.Dialog
    {
        private readonly Dictionary<DialogButtonType, Button> _buttons = new Dictionary<DialogButtonType, Button>();

        protected AlertDialog(Context context)
            : base(context)
        {
        }

        public string Message { get; private set; }

        public ListView ListView { get; private set; }

        /// <summary>
        /// GetButton finds a button as soon as Create returns, whereas on Android AlertDialog gives
        /// null for its buttons until the dialog has been shown or created.
        /// </summary>
        public Button GetButton(int whichButton) => _buttons.TryGetValue((DialogButtonType)whichButton, out var button) ? button : null;

        public partial class Builder : Java.Lang.Object
        {
            private readonly Context _context;
            private readonly List<(DialogButtonType Type, string Text, EventHandler<DialogClickEventArgs> Handler)> _buttons = new List<(DialogButtonType, string, EventHandler<DialogClickEventArgs>)>();
            private string _title;
            private string _message;
            private string[] _items;
            private EventHandler<DialogClickEventArgs> _itemsHandler;
            private IDialogInterfaceOnDismissListener _dismissListener;

            public Builder(Context context)
            {
                _context = context;
            }

            public Builder SetTitle(string title)
            {
                _title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _message = message;
                return this;
            }

            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener onDismissListener)
            {
                _dismissListener = onDismissListener;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Positive, text, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Negative, text, handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Neutral, text, handler);

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                _items = items;
                _itemsHandler = handler;
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context) { Message = _message };
                dialog.SetTitle(_title);
                dialog.SetOnDismissListener(_dismissListener);
                foreach (var (type, text, handler) in _buttons)
                {
                    var button = new Button(_context) { Text = text };
                    button.Click += (sender, e) =>
                    {
                        handler?.Invoke(dialog, new DialogClickEventArgs((int)type));
                        dialog.Dismiss();
                    };
                    dialog._buttons[type] = button;
                }
                if (_items != null)
                {
                    dialog.ListView = new ListView(_context) { Adapter = new ArrayAdapter(_context, _items) };
                    dialog.ListView.ItemClick += (sender, e) =>
                    {
                        _itemsHandler?.Invoke(dialog, new DialogClickEventArgs(e.Position));
                        dialog.Dismiss();
                    };
                }
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }

            private Builder SetButton(DialogButtonType type, string text, EventHandler<DialogClickEventArgs> handler)
            {
                _buttons.Add((type, text, handler));
                return this;
            }
        }
    }
}
