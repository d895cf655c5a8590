// Stands in for ReactiveUI.Validation's ValidationState.
using ReactiveUI.Validation.Collections;

namespace ReactiveUI.Validation.States
{
    /// <summary>
    /// Pairs a validity flag with its validation text, both set once in the constructor and
    /// read-only afterward.
    /// </summary>
    public class ValidationState
    {
        public ValidationState(bool isValid, ValidationText text)
        {
            IsValid = isValid;
            Text = text;
        }

        public bool IsValid { get; }

        public ValidationText Text { get; }
    }
}
