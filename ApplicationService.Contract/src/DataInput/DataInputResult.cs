namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Provides a result of the <see cref="IDateTimeInputService"/>.
    /// </summary>
    public class DataInputResult<T>
    {
        /// <summary>
        /// Gets the result action.
        /// </summary>
        public DataInputResultAction Action { get; }

        /// <summary>
        /// Gets the result value.
        /// </summary>
        public T Value { get; }

        /// <summary>
        /// Creates a new instance of <see cref="DataInputResult{T}"/>.
        /// </summary>
        /// <param name="action">The data input action.</param>
        /// <param name="value">The dated input value.</param>
        private DataInputResult(DataInputResultAction action, T value)
        {
            // The constructor is private, so results come only from Set, Clear or Cancel, and the
            // action and value always match.
            Action = action;
            Value = value;
        }

        /// <summary>
        /// Shorthand for creating a new instance of <see cref="DataInputResult{T}"/> for <see cref="DataInputResultAction.Set"/>.
        /// </summary>
        /// <param name="value">The dated input value.</param>
        /// <returns>The created instance of <see cref="DataInputResult{T}"/>.</returns>
        public static DataInputResult<T> Set(T value) => new DataInputResult<T>(DataInputResultAction.Set,  value);

        /// <summary>
        /// Shorthand for creating a new instance of <see cref="DataInputResult{T}"/> for <see cref="DataInputResultAction.Clear"/>.
        /// </summary>
        /// <returns>The created instance of <see cref="DataInputResult{T}"/>.</returns>
        public static DataInputResult<T> Clear => new DataInputResult<T>(DataInputResultAction.Clear, default);

        /// <summary>
        /// Shorthand for creating a new instance of <see cref="DataInputResult{T}"/> for <see cref="DataInputResultAction.Cancel"/>.
        /// </summary>
        /// <returns>The created instance of <see cref="DataInputResult{T}"/>.</returns>
        public static DataInputResult<T> Cancel => new DataInputResult<T>(DataInputResultAction.Cancel, default);
    }
}
