/*
 * Base for a picker entry: subclasses supply Id and Text, and the entry prints as its Text in
 * braces.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

#nullable enable
namespace Presentation.ViewModel.Picker
{
    public abstract class BaseOptionViewModel : ReactiveObject, IOptionViewModel
    {
        public abstract string Id { get; }
        public abstract string Text { get; }
        
        public override string ToString()
        {
            // For Text "Red" this returns "{ Red }".
            return $"{{ {Text} }}";
        }
    }
}
