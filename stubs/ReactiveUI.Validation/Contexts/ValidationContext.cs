// Stands in for ReactiveUI.Validation's ValidationContext.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI.Validation.Contracts;

namespace ReactiveUI.Validation.Contexts
{
    /// <summary>
    /// The validation rules of one view model: valid while every rule is.
    /// </summary>
    public class ValidationContext
    {
        private readonly List<IValidationComponent> _components = new List<IValidationComponent>();
        private readonly BehaviorSubject<bool> _valid = new BehaviorSubject<bool>(true);

        public bool IsValid => _valid.Value;

        /// <summary>
        /// The current validity on subscription, then each change of it.
        /// </summary>
        public IObservable<bool> Valid => _valid.DistinctUntilChanged();

        public void Add(IValidationComponent component)
        {
            lock (_components)
            {
                _components.Add(component);
            }
            component.ValidationChanged.Subscribe(_ => Update());
        }

        private void Update()
        {
            bool valid;
            lock (_components)
            {
                valid = _components.All(c => c.IsValid);
            }
            _valid.OnNext(valid);
        }
    }
}
