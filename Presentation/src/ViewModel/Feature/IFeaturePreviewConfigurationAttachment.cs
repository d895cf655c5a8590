namespace Presentation.ViewModel.Feature
{
    /// <summary>
    /// A way to configure a preview feature, attached to its view model.
    /// </summary>
    public interface IFeaturePreviewConfigurationAttachment
    {
    }
}
