namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.AutoFill
{
    /// <summary>
    /// Pairs a value with whether to set it or clear the field, so a clear stays distinct from
    /// setting a default or null value.
    /// </summary>
    internal struct ValueWrapper<T>
    {
        public ValueWrapper(FieldAction action, T value)
        {
            Action = action;
            Value = value;
        }

        /// <summary>
        /// Action to perform with field
        /// </summary>
        public FieldAction Action { get; }

        /// <summary>
        /// Value to set.
        /// Need if <see cref="Action"/> is <see cref="FieldAction.SetValue"/>
        /// </summary>
        public T Value { get; }
    }

    internal static class ValueWrapper
    {
        public static ValueWrapper<T> Set<T>(T value) =>
            new ValueWrapper<T>(FieldAction.SetValue, value);

        /// <summary>
        /// The value is default and meant to be ignored, since ClearValue never reads it.
        /// </summary>
        public static ValueWrapper<T> Clear<T>() =>
            new ValueWrapper<T>(FieldAction.ClearValue, default);
    }
}
