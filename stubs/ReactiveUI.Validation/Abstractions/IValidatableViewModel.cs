// Stands in for ReactiveUI.Validation's IValidatableViewModel.
using ReactiveUI.Validation.Contexts;

namespace ReactiveUI.Validation.Abstractions
{
    /// <summary>
    /// A view model whose validation rules are held by its <see cref="ValidationContext"/>.
    /// </summary>
    public interface IValidatableViewModel
    {
        ValidationContext ValidationContext { get; }
    }
}
