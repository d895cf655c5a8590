/*
 * Converts text entered into an input method into data by way of a data extractor and pushes the
 * result to the base class's observer. Text the extractor cannot handle is dropped without notice.
 * The non-generic variant works with strings, using a PassThroughDataExtractor<string> as its
 * extractor.
 */
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Implementation.Presentation.Extractor;
using Presentation.ViewModel.Common.InputMethod;

namespace Presentation.Implementation.Presentation.ViewModel.Common.InputMethod
{
    public class TextInputMethod<TData> : BaseInputMethod<TData>, ITextInputMethod
    {
        private readonly IDataExtractor<string, TData> _dataExtractor;

        public TextInputMethod(IDataExtractor<string, TData> dataExtractor, string inputName = null) : base(inputName ?? "TextInputMethod")
        {
            dataExtractor.AssertNotNull(nameof(dataExtractor));
            _dataExtractor = dataExtractor;
        }

        public void SetText(string text)
        {
            // Only text the extractor accepts goes on, and nothing is sent when no observer is
            // set.
            if (!_dataExtractor.CanExtract(text)) return;

            var extractedData = _dataExtractor.Extract(text);
            Observer?.OnNext(extractedData);
        }
    }

    public class TextInputMethod : TextInputMethod<string>
    {
        /// <summary>
        /// Passes the same default name the generic constructor would apply.
        /// </summary>
        public TextInputMethod(string inputName = null) : base(new PassThroughDataExtractor<string>(), inputName ?? "TextInputMethod") { }
    }
}
