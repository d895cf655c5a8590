/*
 * One feature preview with name, description and enabled state, with change notification.
 * SetEnabledCommand takes the desired bool, and ConfigurationAttachment carries any configuration
 * attachment.
 */
namespace Presentation.ViewModel.Feature
{
    using System.ComponentModel;

    using ReactiveUI;

    public interface IFeaturePreviewViewModel : INotifyPropertyChanged
    {
        string Name { get; }

        string Description { get; }

        bool IsEnabled { get; }

        ReactiveCommand<bool, System.Reactive.Unit> SetEnabledCommand { get; }

        IFeaturePreviewConfigurationAttachment ConfigurationAttachment { get; }
    }
}
