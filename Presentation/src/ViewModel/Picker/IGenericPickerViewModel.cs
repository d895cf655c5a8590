/*
 * Shared picker contracts: an option with an id and display text, plus separate option sets for
 * single-value and multi-value pickers.
 */
using System;
using System.Reactive;
using DynamicData;
using ReactiveUI;
using Splat;

namespace Presentation.ViewModel.Picker
{
    /// <summary>
    /// Base data item
    /// </summary>
    public interface IOptionViewModel : IReactiveObject, IEnableLogger
    {
        string Id { get; }

        string Text { get; }
    }

    public interface IPickerOptions
    {
        string Title { get; }

        /// <summary>
        /// The picker pushes the user's filter text into this observer.
        /// </summary>
        IObserver<string> FilteringObserver { get; }

        IObservable<Unit> DismissObservable { get; }

        bool AllowClearAction { get; }

        /// <summary>
        /// Only the single-value options carry this flag; the multi-value options have no
        /// equivalent.
        /// </summary>
        bool SetWhenValueSelected { get; }

        bool ClearFilteringWhenDismiss { get; }
    }

    public interface IMultiValuePickerOptions
    {
        string Title { get; }

        IObserver<string> FilteringObserver { get; }

        IObservable<Unit> DismissObservable { get; }

        bool AllowClearAction { get; }

        bool ClearFilteringWhenDismiss { get; }
    }
}
