// Stands in for ReactiveUI.Validation's ValidationHelper.
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI.Validation.Collections;
using ReactiveUI.Validation.Contracts;
using ReactiveUI.Validation.States;

namespace ReactiveUI.Validation.Helpers
{
    /// <summary>
    /// A validation rule: follows the states its source yields from the moment it is made, and
    /// is valid until the source says otherwise.
    /// </summary>
    public class ValidationHelper : IValidationComponent
    {
        private readonly BehaviorSubject<ValidationState> _state =
            new BehaviorSubject<ValidationState>(new ValidationState(true, new ValidationText()));

        public ValidationHelper(IObservable<ValidationState> states)
        {
            states.Subscribe(_state.OnNext);
        }

        public bool IsValid => _state.Value.IsValid;

        public IObservable<ValidationState> ValidationChanged => _state.AsObservable();
    }
}
