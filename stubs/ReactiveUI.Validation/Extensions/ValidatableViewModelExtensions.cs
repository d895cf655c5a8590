// Stands in for ReactiveUI.Validation's ValidationRule and IsValid extension methods.
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Collections;
using ReactiveUI.Validation.Helpers;
using ReactiveUI.Validation.States;

namespace ReactiveUI.Validation.Extensions
{
    public static class ValidatableViewModelExtensions
    {
        /// <summary>
        /// A rule checked again each time the property changes; the message is asked for only
        /// when the value is invalid.
        /// </summary>
        public static ValidationHelper ValidationRule<TViewModel, TViewModelProperty>(
            this TViewModel viewModel,
            Expression<Func<TViewModel, TViewModelProperty>> viewModelProperty,
            Func<TViewModelProperty, bool> isPropertyValid,
            Func<TViewModelProperty, string> message)
            where TViewModel : class, IReactiveObject, IValidatableViewModel =>
            Add(viewModel, viewModel.WhenAnyValue(viewModelProperty)
                .Select(value => isPropertyValid(value) ? Valid() : Invalid(message(value))));

        public static ValidationHelper ValidationRule<TViewModel, TViewModelProperty>(
            this TViewModel viewModel,
            Expression<Func<TViewModel, TViewModelProperty>> viewModelProperty,
            Func<TViewModelProperty, bool> isPropertyValid,
            string message)
            where TViewModel : class, IReactiveObject, IValidatableViewModel =>
            viewModel.ValidationRule(viewModelProperty, isPropertyValid, _ => message);

        /// <summary>
        /// A rule on the property whose validity the observable yields, checked again each time
        /// the property changes.
        /// </summary>
        public static ValidationHelper ValidationRule<TViewModel, TViewModelProperty>(
            this TViewModel viewModel,
            Expression<Func<TViewModel, TViewModelProperty>> viewModelProperty,
            IObservable<bool> viewModelObservable,
            string message)
            where TViewModel : class, IReactiveObject, IValidatableViewModel =>
            viewModel.ValidationRule(viewModel.WhenAnyValue(viewModelProperty).CombineLatest(viewModelObservable, (_, valid) => valid), message);

        /// <summary>
        /// A rule whose validity the observable yields; valid until it yields.
        /// </summary>
        public static ValidationHelper ValidationRule<TViewModel>(
            this TViewModel viewModel,
            IObservable<bool> viewModelObservable,
            string message)
            where TViewModel : class, IReactiveObject, IValidatableViewModel =>
            Add(viewModel, viewModelObservable.Select(valid => valid ? Valid() : Invalid(message)));

        /// <summary>
        /// The view model's validity now, then each change of it.
        /// </summary>
        public static IObservable<bool> IsValid(this IValidatableViewModel viewModel) =>
            viewModel.ValidationContext.Valid;

        private static ValidationHelper Add(IValidatableViewModel viewModel, IObservable<ValidationState> states)
        {
            var helper = new ValidationHelper(states);
            viewModel.ValidationContext.Add(helper);
            return helper;
        }

        private static ValidationState Valid() => new ValidationState(true, new ValidationText());

        private static ValidationState Invalid(string message) => new ValidationState(false, new ValidationText(message));
    }
}
