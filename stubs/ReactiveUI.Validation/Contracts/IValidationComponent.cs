// Stands in for ReactiveUI.Validation's IValidationComponent.
using System;
using ReactiveUI.Validation.States;

namespace ReactiveUI.Validation.Contracts
{
    /// <summary>
    /// One validation rule as a <see cref="Contexts.ValidationContext"/> sees it.
    /// </summary>
    public interface IValidationComponent
    {
        bool IsValid { get; }

        /// <summary>
        /// The current state on subscription, then each new one.
        /// </summary>
        IObservable<ValidationState> ValidationChanged { get; }
    }
}
