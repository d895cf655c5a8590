/*
 * Adapts one boolean display setting for binding: the title is fixed, while IsEnabled stores
 * nothing and reads and writes through the supplied delegates, so its value comes from whatever
 * state those delegates reach.
 */
using System;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Settings.DisplaySettings
{
    public class DisplaySettingsOptionViewModel : ReactiveObject
    {
        private readonly string _title;
        private readonly Func<bool> _isEnabledGetter;
        private readonly Action<bool> _isEnabledSetter;

        [Reactive] public bool CanBeModified { get; set; }
        public string Title => _title;
        public bool IsEnabled
        {
            get => _isEnabledGetter();
            // Setting this raises no change notification of its own.
            set => _isEnabledSetter(value);
        }

        public DisplaySettingsOptionViewModel(string title, Func<bool> isEnabledGetter, Action<bool> isEnabledSetter, bool canBeModified = true)
        {
            _title = title;
            _isEnabledGetter = isEnabledGetter;
            _isEnabledSetter = isEnabledSetter;
            CanBeModified = canBeModified;
        }
    }
}
