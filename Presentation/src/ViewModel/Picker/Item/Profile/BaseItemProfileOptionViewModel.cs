/*
 * Abstract base for picker options that wrap an item profile: it exposes the id, display text,
 * template title and template code, and gives same-assembly code access to the wrapped profile
 * itself.
 */
using Presentation.ViewModel.Item.Profile;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Picker.Item.Profile
{
    public abstract class BaseItemProfileOptionViewModel : ReactiveObject, IOptionViewModel
    {
        public abstract string Id { get; }

        public abstract string Text { get; }

        public abstract string ItemTemplateTitle { get; }

        public abstract string ItemTemplateCode { get; }

        internal abstract IItemProfile ItemProfile { get; }
    }
}
