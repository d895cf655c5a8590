/*
 * Feature-preview configuration attachment shown under a title and run through a command that
 * takes no input.
 */
namespace Presentation.ViewModel.Feature
{
    using System.Reactive;

    using ReactiveUI;

    public interface ICommandFeaturePreviewConfigurationAttachment : IFeaturePreviewConfigurationAttachment
    {
        string Title { get; }

        ReactiveCommand<Unit, Unit> ConfigureCommand { get; }
    }
}
