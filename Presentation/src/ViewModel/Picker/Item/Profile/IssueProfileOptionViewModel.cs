/*
 * Adapts an issue item profile to the item-profile option contract. The id, text and template code
 * come from the wrapped profile's issue profile, while the template title comes from the shared
 * aggregate.
 */
using System.Reactive.Linq;
using Business.Contract.Model.Drawing;
using ReactiveUI.Fody.Helpers;
using Common.Extension;
using Business.Contract.Service.Location;
using Presentation.ViewModel.Item.Profile;
using EntitySynchronizer.Contract.Entity;
using Business.Contract.Service.Issue;

namespace Presentation.ViewModel.Picker.Item.Profile
{
    public partial class IssueProfileOptionViewModel : BaseItemProfileOptionViewModel
    {
        private readonly IIssueProfileAggregate _issueProfileAggregate;
        private readonly IIssueItemProfile _option;

        public IssueProfileOptionViewModel(IIssueItemProfile option, IIssueProfileAggregate issueProfileAggregate)
        {
            _option = option;
            _issueProfileAggregate = issueProfileAggregate;
        }

        public override string Id => _option.IssueProfile.Id;

        public override string Text => _option.IssueProfile.Title;

        /// <summary>
        /// Read from the aggregate rather than from the profile, so every option built with the
        /// same aggregate reports the same template title.
        /// </summary>
        public override string ItemTemplateTitle => _issueProfileAggregate.IssueTemplateTitle;

        public override string ItemTemplateCode => _option.IssueProfile.IssueTemplateCode;

        /// <summary>
        /// Returns the wrapped profile reference passed to the constructor.
        /// </summary>
        internal override IItemProfile ItemProfile => _option;
    }
}
