/*
 * Adapts an issue profile aggregate and its subcategory into the item-profile shape that views
 * use, so issues sit beside other item types under one interface. Most members read through to the
 * aggregate on each access. Only the icon is built once, in the constructor, from the aggregate's
 * template icon code.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Item.Profile
{
    using global::Business.Contract.Model;
    using global::Business.Contract.Model.Category;
    using global::Business.Contract.Model.Issue;
    using global::Business.Contract.Service.Issue;
    using global::Common.Extension;
    using global::Presentation.Contract.Icon;
    using global::Presentation.ViewModel.Item.Profile;

    internal partial class IssueItemProfile : IIssueItemProfile
    {
        private readonly ISubcategory _subcategory;
        private readonly IIssueProfileAggregate _issueProfileAggregate;

        public IssueItemProfile(
            ISubcategory subcategory,
            IIssueProfileAggregate issueProfileAggregate,
            IFontBasedIconFactory fontBasedIconFactory)
        {
            subcategory.AssertNotNull(nameof(subcategory));
            issueProfileAggregate.AssertNotNull(nameof(issueProfileAggregate));
            fontBasedIconFactory.AssertNotNull(nameof(fontBasedIconFactory));

            _subcategory = subcategory;
            _issueProfileAggregate = issueProfileAggregate;

            // The icon is resolved once here, so it keeps the icon code the aggregate had at
            // construction, while the titles and positioning flag below read the aggregate again
            // on every get.
            ItemTemplateIcon = fontBasedIconFactory.FromCode(issueProfileAggregate.IssueTemplateIcon);
        }

        public ItemType ItemType => ItemType.Issue;

        public IFontBasedIcon ItemTemplateIcon { get; }

        public string ItemTemplateTitle => _issueProfileAggregate.IssueTemplateTitle;

        public string ItemProfileTitle => _issueProfileAggregate.IssueProfile.Title;

        public IIssueProfile IssueProfile => _issueProfileAggregate.IssueProfile;

        public ISubcategory Subcategory => _subcategory;

        public bool CustomPositioning => _issueProfileAggregate.IssueTemplateUsingCustomPositioning;

        /// <summary>
        /// Gives same-assembly code the whole aggregate, while the public members expose only its
        /// profile and template values.
        /// </summary>
        internal IIssueProfileAggregate IssueProfileAggregate => _issueProfileAggregate;
    }
}
