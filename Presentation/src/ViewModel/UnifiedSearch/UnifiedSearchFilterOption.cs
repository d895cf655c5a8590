using Presentation.Contract.Icon;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.UnifiedSearch.Filter;
using System;

namespace Presentation.ViewModel.UnifiedSearch
{
    /// <summary>
    /// Represents a unified search filter option.
    /// </summary>
    public class UnifiedSearchFilterOption : BaseOptionViewModel
    {
        /// <summary>
        /// Wraps one filter for the picker; the picker's selection is mapped back to this filter to
        /// enable it.
        /// </summary>
        private readonly FilterViewModel _filterViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnifiedSearchFilterOption"/> class.
        /// </summary>
        /// <param name="filterViewModel">A <see cref="FilterViewModel"/> used to display the option and retrieve its details.</param>
        public UnifiedSearchFilterOption(FilterViewModel filterViewModel)
        {
            _filterViewModel = filterViewModel;
        }

        /// <inheritdoc/>
        public override string Id { get; } = Guid.NewGuid().ToString();

        /// <inheritdoc/>
        public override string Text => _filterViewModel.Name;

        /// <summary>
        /// Gets an <see cref="IFontBasedIcon"/> used to display the option in the view.
        /// </summary>
        public IFontBasedIcon Icon => _filterViewModel.Icon;

        internal FilterViewModel Option => _filterViewModel;
    }
}
