namespace Business.Contract.Model.Authentication
{
    using System;

    /// <summary>
    /// Public interface for the one time password model.
    /// </summary>
    public interface ITotp
    {
        /// <summary>
        /// The current generated one time password code.
        /// </summary>
        string Code { get; }

        /// <summary>
        /// The step size.
        /// </summary>
        TimeSpan Step { get; }

        /// <summary>
        /// Gets the remaining time.
        /// </summary>
        TimeSpan RemainingTime { get; }
    }
}
