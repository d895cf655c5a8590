/*
 * Lets one keep-original toggle drive a group of per-field copiable behaviors and copies all their
 * history values at once. Init or SetKeepOriginalValueCommand stores the flag, then pushes it to
 * each child and has each child refresh its shown value. TrySetCopiedValueAsync runs every child's
 * copy together and reports whether any of them set a value.
 */
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.AutoFill
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive;
    using System.Threading.Tasks;
    using global::Business.Contract.Model.Form.Field;
    using global::Common.Extension;
    using global::Presentation.Contract.ErrorTracking;
    using global::Presentation.ViewModel.FormViewer.AutoFill.Field;
    using global::Presentation.Extension;
    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;

    internal class CompositeCopiableFormFieldAutoFillBehavior<THistory, TValue> : BaseFormFieldAutoFillBehavior, ICopiableFormFieldAutoFillBehavior, IInitializableFormFieldAutoFillBehavior
        where THistory : IFormFieldHistory
    {
        private readonly IEnumerable<CopiableFormFieldAutoFillBehavior<THistory, TValue>> _behaviors;
        private readonly IErrorTracker _errorTracker;

        public CompositeCopiableFormFieldAutoFillBehavior(
            IErrorTracker errorTracker,
            IEnumerable<CopiableFormFieldAutoFillBehavior<THistory, TValue>> behaviors)
        {
            errorTracker.AssertNotNull(nameof(errorTracker));
            behaviors.AssertNotNull(nameof(behaviors));

            _errorTracker = errorTracker;
            // Materialized once, so every later loop walks the same child instances instead of
            // re-evaluating a deferred query.
            _behaviors = behaviors.ToList();
            // The flag is stored before UpdateValue runs, because UpdateValue copies it into each
            // child.
            SetKeepOriginalValueCommand = ReactiveCommand.Create<bool>(keepOriginalValue =>
            {
                KeepOriginalValue = keepOriginalValue;
                UpdateValue();
            }).HandleException(_errorTracker);
        }
        
        [Reactive]
        public bool KeepOriginalValue { get; set; }

        public ReactiveCommand<bool, Unit> SetKeepOriginalValueCommand { get; }

        public async Task<bool> TrySetCopiedValueAsync()
        {
            // When the original is kept, no child is asked to copy, whatever its own flag says.
            if (KeepOriginalValue)
            {
                return false;
            }

            // Children run concurrently. For example, results [false, true, false] give true, and
            // an empty child list gives false.
            return (await Task.WhenAll(_behaviors.Select(b => b.TrySetCopiedValueAsync()))).Any(i => i);
        }

        public IFormFieldAutoFillBehavior Init(bool keepOriginalValue = false)
        {
            KeepOriginalValue = keepOriginalValue;
            UpdateValue();
            return this;
        }

        private void UpdateValue()
        {
            foreach (var behavior in _behaviors)
            {
                // Overwrites the child's own flag, which must be set before the child's
                // UpdateValue reads it.
                behavior.KeepOriginalValue = KeepOriginalValue;
                behavior.UpdateValue();
            }
        }
    }
}
