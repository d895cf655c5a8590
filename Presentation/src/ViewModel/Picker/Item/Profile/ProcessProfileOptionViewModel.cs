/*
 * Adapts a process item profile to the item profile picker option: Id, Text and template code come
 * from the wrapped profile's ProcessProfile, the template title from the separate process profile
 * aggregate, and ItemProfile returns the wrapped profile itself. The picker groups options by this
 * template code.
 */
using Business.Contract.Service.Process;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Extension;
using Presentation.ViewModel.Item.Profile;

namespace Presentation.ViewModel.Picker.Item.Profile
{
    public partial class ProcessProfileOptionViewModel : BaseItemProfileOptionViewModel
    {
        private readonly IProcessProfileAggregate _processProfileAggregate;
        private readonly IProcessItemProfile _option;

        public ProcessProfileOptionViewModel(
            IProcessItemProfile option,
            IProcessProfileAggregate processProfileAggregate)
        {
            _option = option;
            _processProfileAggregate = processProfileAggregate;
        }

        public override string Id => _option.ProcessProfile.Id;

        public override string Text => _option.ProcessProfile.Title;

        public override string ItemTemplateTitle => _processProfileAggregate.ProcessTemplateTitle;

        public override string ItemTemplateCode => _option.ProcessProfile.ProcessTemplateCode;

        internal override IItemProfile ItemProfile => _option;
    }
}
