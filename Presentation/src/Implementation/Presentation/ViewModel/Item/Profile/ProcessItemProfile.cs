/*
 * Wraps a process profile aggregate and its subcategory as an item profile whose type is always
 * Process, mirroring the issue variant member for member. Titles, profile and positioning flag are
 * read through from the aggregate each time they are accessed. The font-based icon is the one
 * value computed up front, using the factory passed to the constructor.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Item.Profile
{
    using global::Business.Contract.Model;
    using global::Business.Contract.Model.Category;
    using global::Business.Contract.Model.Process;
    using global::Business.Contract.Service.Process;
    using global::Common.Extension;
    using global::Presentation.Contract.Icon;
    using global::Presentation.ViewModel.Item.Profile;

    internal partial class ProcessItemProfile : IProcessItemProfile
    {
        private readonly ISubcategory _subcategory;
        private readonly IProcessProfileAggregate _processProfileAggregate;

        public ProcessItemProfile(
            ISubcategory subcategory,
            IProcessProfileAggregate processProfileAggregate,
            IFontBasedIconFactory fontBasedIconFactory)
        {
            subcategory.AssertNotNull(nameof(subcategory));
            processProfileAggregate.AssertNotNull(nameof(processProfileAggregate));
            fontBasedIconFactory.AssertNotNull(nameof(fontBasedIconFactory));

            _subcategory = subcategory;
            _processProfileAggregate = processProfileAggregate;

            // The factory is used only here and not stored, so the icon is fixed for this
            // instance's lifetime even though the other template values are read live from the
            // aggregate.
            ItemTemplateIcon = fontBasedIconFactory.FromCode(processProfileAggregate.ProcessTemplateIcon);
        }

        public ItemType ItemType => ItemType.Process;

        public IFontBasedIcon ItemTemplateIcon { get; }

        public string ItemTemplateTitle => _processProfileAggregate.ProcessTemplateTitle;

        public string ItemProfileTitle => _processProfileAggregate.ProcessProfile.Title;

        public IProcessProfile ProcessProfile => _processProfileAggregate.ProcessProfile;

        public ISubcategory Subcategory => _subcategory;

        public bool CustomPositioning => _processProfileAggregate.ProcessTemplateUsingCustomPositioning;

        /// <summary>
        /// Internal access to the wrapped process aggregate for code in this assembly; public
        /// callers see only its profile and template fields.
        /// </summary>
        internal IProcessProfileAggregate ProcessProfileAggregate => _processProfileAggregate;
    }
}
