/*
 * Wraps a raw value and its id so the value can serve as a filter item. Title and Image are
 * computed from the value by the selectors on every read. Each is null when its selector was not
 * given.
 */
using System;
using System.IO;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public class EnumItemViewModelAdapter<TEnum> : IEnumItemViewModel
    {
        private readonly Func<TEnum, string>              _titleSelector;
        private readonly Func<TEnum, Func<Stream>> _imageSelector;


        public EnumItemViewModelAdapter(string id, TEnum value, Func<TEnum, string> titleSelector, Func<TEnum, Func<Stream>> imageSelector = null)
        {
            Id = id;
            Value = value;

            _titleSelector = titleSelector;
            _imageSelector = imageSelector;
        }


        public string Id { get; }

        public TEnum Value { get; }


        public string Title => _titleSelector?.Invoke(Value);

        public Func<Stream> Image => _imageSelector?.Invoke(Value);
    }
}
