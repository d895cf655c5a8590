/*
 * Extends the placement session with the location and subcategory that a new item is placed under.
 * It also holds display values (icon, custom-positioning flag and draft status color), which raise
 * change notifications when set from inside the assembly. Subclasses supply the typed item
 * profile, and their constructors pass that profile's subcategory to this constructor.
 */
using System.Drawing;
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Business.Contract.Model.Category;
using Business.Contract.Model.Location;
using Presentation.Contract.Icon;
using Presentation.ViewModel.Item.Profile;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public abstract class BaseItemPlaceAndAddSession : BaseItemPlacementSession
    {
        private readonly ILocation _location;
        private readonly ISubcategory _subcategory;
        private IFontBasedIcon itemTemplateIcon;
        private bool customPositioning;
        private Color itemDraftStatusColor;

        public BaseItemPlaceAndAddSession(string itemId, ILocation location, ISubcategory subcategory)
            : base(itemId)
        {
            location.AssertNotNull(nameof(location));
            subcategory.AssertNotNull(nameof(subcategory));

            _location = location;
            _subcategory = subcategory;
        }

        /// <summary>
        /// Goes through the internal Location property, so it always gives the id of the location
        /// passed to the constructor.
        /// </summary>
        public string LocationId => Location.Id;

        public IFontBasedIcon ItemTemplateIcon
        {
            get => itemTemplateIcon;
            // RaiseAndSetIfChanged notifies only when the value actually differs, so assigning the
            // same icon again does not refresh bindings.
            internal set => this.RaiseAndSetIfChanged(ref itemTemplateIcon, value);
        }
        public bool CustomPositioning
        {
            get => customPositioning;
            internal set => this.RaiseAndSetIfChanged(ref customPositioning, value);
        }
        public Color ItemDraftStatusColor
        {
            get => itemDraftStatusColor;
            internal set => this.RaiseAndSetIfChanged(ref itemDraftStatusColor, value);
        }

        internal ILocation Location => _location;
        internal ISubcategory Subcategory => _subcategory;

        /// <summary>
        /// Each issue or process subclass returns its own typed profile here, so shared code can
        /// read the profile without knowing the item kind.
        /// </summary>
        internal abstract IItemProfile ItemProfile { get; }
    }
}
