// Stands in for ReactiveUI.Validation's ValidationText.
namespace ReactiveUI.Validation.Collections
{
    /// <summary>
    /// The messages of a validation state; none while it is valid.
    /// </summary>
    public class ValidationText
    {
        private readonly string[] _texts;

        public ValidationText(params string[] texts)
        {
            _texts = texts;
        }

        public string ToSingleLine(string separator) => string.Join(separator, _texts);
    }
}
