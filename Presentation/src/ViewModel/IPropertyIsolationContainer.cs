namespace Presentation.ViewModel
{
    /// <summary>
    /// Marks the nested object a view model keeps its isolated, separately observed state in.
    /// </summary>
    public interface IPropertyIsolationContainer
    {
    }
}
