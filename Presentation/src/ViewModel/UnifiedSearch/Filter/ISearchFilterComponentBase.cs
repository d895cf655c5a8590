namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    /// <summary>
    /// A filter's search part, whatever entity it searches; see ISearchFilterComponent&lt;TEntity&gt;.
    /// </summary>
    public interface ISearchFilterComponent
    {
    }
}
