/*
 * Place-and-add session for a process. It takes the subcategory from the given process profile and
 * exposes that profile both typed and as the base ItemProfile.
 */
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Presentation.Contract.Icon;
using Presentation.ViewModel.Item.Profile;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class ProcessPlaceAndAddSession : BaseItemPlaceAndAddSession
    {
        /// <summary>
        /// The subcategory is read from the profile before the base constructor runs, so the base
        /// assertion checks the subcategory but not the profile itself.
        /// </summary>
        public ProcessPlaceAndAddSession(string id, ILocation location, IProcessItemProfile processItemProfile)
            : base(id, location, processItemProfile.Subcategory)
        {
            ProcessItemProfile = processItemProfile;
        }

        internal IProcessItemProfile ProcessItemProfile { get; }

        internal override IItemProfile ItemProfile => ProcessItemProfile;
    }
}
