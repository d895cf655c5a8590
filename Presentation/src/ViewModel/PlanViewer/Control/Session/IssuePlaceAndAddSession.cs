/*
 * Place-and-add session for an issue. It takes the subcategory from the given issue profile and
 * exposes that profile both typed and as the base ItemProfile.
 */
using Business.Contract.Model.Location;
using Presentation.ViewModel.Item.Profile;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class IssuePlaceAndAddSession : BaseItemPlaceAndAddSession
    {
        public IssuePlaceAndAddSession(string id, ILocation location, IIssueItemProfile issueItemProfile)
            : base(id, location, issueItemProfile.Subcategory)
        {
            IssueItemProfile = issueItemProfile;
        }

        internal IIssueItemProfile IssueItemProfile { get; }

        internal override IItemProfile ItemProfile => IssueItemProfile;
    }
}
