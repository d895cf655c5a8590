/*
 * Defines the entries of a link-type list: each entry carries a display title, an optional font
 * icon, a nested list of child entries and a reactive Count. Three concrete kinds exist: a
 * category entry that takes its title and icon from a business category and receives its children
 * from the caller, a subcategory entry with no children, and a fixed document entry. Each kind
 * passes its title, icon and child list up to the shared base constructor, which stores them for
 * read-only exposure.
 */
using System.Collections.ObjectModel;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Business.Contract.Model.Category;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.LinkField.ViewEdit
{
    public abstract class LinkTypeViewModel : ActivableBaseViewModel
    {
        /// <summary>
        /// Child entries shown beneath this one; the leaf kinds below pass a fresh empty collection
        /// here.
        /// </summary>
        private readonly ReadOnlyObservableCollection<LinkTypeViewModel> _subTypes; 
        private readonly IFontBasedIcon _icon;
        private readonly string _title;

        public LinkTypeViewModel(
            ILogger logger, 
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            string title,
            IFontBasedIcon icon, 
            ReadOnlyObservableCollection<LinkTypeViewModel> subTypes) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Only the child list is asserted; title and icon are stored as given, so Icon can be
            // null, as it is for subcategory entries built without the category icon.
            subTypes.AssertNotNull(nameof(subTypes));
            _title = title;
            _icon = icon;
            _subTypes = subTypes;
        }

        public string Title => _title;

        public IFontBasedIcon Icon => _icon;

        /// <summary>
        /// The [Reactive] attribute makes the weaved setter raise property-change notifications,
        /// and the internal setter limits updates to code in this assembly.
        /// </summary>
        [Reactive]
        public int Count { get; internal set; }

        public ReadOnlyObservableCollection<LinkTypeViewModel> SubTypes => _subTypes;
    }

    /// <summary>
    /// Entry for a whole category: its title and icon come from the category, with the icon code
    /// resolved through the factory, and its children are supplied by the caller.
    /// </summary>
    public class CategoryLinkTypeViewModel : LinkTypeViewModel
    {
        private readonly ICategory _category;

        public CategoryLinkTypeViewModel(
            ILogger logger, 
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ReadOnlyObservableCollection<LinkTypeViewModel> subTypes,
            IFontBasedIconFactory fontBasedIconFactory,
            ICategory category) : base(logger, schedulerProvider, eventTracker, errorTracker, category.Title, fontBasedIconFactory.FromCode(category.Icon), subTypes)
        {
            category.AssertNotNull(nameof(category));
            _category = category;
        }

        /// <summary>
        /// Exposes the wrapped category to code in this assembly so an entry can be mapped back to
        /// its business model.
        /// </summary>
        internal ICategory Category => _category;
    }

    /// <summary>
    /// Leaf entry for a subcategory: it always gets an empty child list, and it shows the parent
    /// category's icon only when showCategoryIcon is true; otherwise the icon is null.
    /// </summary>
    public class SubcategoryLinkTypeViewModel : LinkTypeViewModel
    {
        private readonly ISubcategory _subcategory;

        public SubcategoryLinkTypeViewModel(
            ILogger logger, 
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFontBasedIconFactory fontBasedIconFactory,
            ISubcategory subcategory,
            bool showCategoryIcon = false) : base(logger, schedulerProvider, eventTracker, errorTracker, subcategory.Title, showCategoryIcon ? fontBasedIconFactory.FromCode(subcategory.Category.Icon) : null, new ReadOnlyObservableCollection<LinkTypeViewModel>(new ObservableCollection<LinkTypeViewModel>()))
        {
            subcategory.AssertNotNull(nameof(subcategory));
            _subcategory = subcategory;
        }

        /// <summary>
        /// Exposes the wrapped subcategory to code in this assembly.
        /// </summary>
        internal ISubcategory Subcategory => _subcategory;
    }

    /// <summary>
    /// Fixed entry for documents, using a localized title, the "folder" material icon and no
    /// children.
    /// </summary>
    public class DocumentLinkTypeViewModel : LinkTypeViewModel
    {
        public DocumentLinkTypeViewModel(
            ILogger logger, 
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker) : base(logger, schedulerProvider, eventTracker, errorTracker, Strings.LinkFieldDetailDocumentItemTitle, MaterialIconsHelper.FromCode("folder"), new ReadOnlyObservableCollection<LinkTypeViewModel>(new ObservableCollection<LinkTypeViewModel>()))
        {
            
        }
    }
}
