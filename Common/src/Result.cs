using System;

namespace Common
{
	/// <summary>
	/// Any call that should return an expected state and or value may return a <see cref="Result"/>
	/// instance indicating the state flag of the call and the a error or value depending on the 
	/// result of the call.
	/// </summary>
	public class Result
	{
        /// <summary>
        /// Internal constructors keep callers outside this assembly from building results; they use
        /// ResultFactory.
        /// </summary>
        internal Result()
		{
		}

		/// <summary>
		/// Flag indicating if the call was successfull
		/// </summary>
		public bool Success { get; internal set; }

		/// <summary>
		/// Error message in case the call was not successfull
		/// </summary>
		public string ErrorMessage => Error?.ToString();

		/// <summary>
		/// Error thrown in case the call was not successfull
		/// </summary>
		public Exception Error { get; internal set; }
	}

    /// <summary>
    /// Value stays default(T) on failure, so check Success before reading it.
    /// </summary>
    public class Result<T> : Result
	{
        internal Result()
		{
		}

		/// <summary>
		/// Value in case the call was successfull
		/// </summary>
		public T Value { get; internal set; }
	}
}
