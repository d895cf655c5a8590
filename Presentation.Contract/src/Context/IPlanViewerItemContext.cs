namespace Presentation.Contract.Context
{
    /// <summary>
    /// Base context for anything the plan viewer shows and lets the user select.
    /// </summary>
    public interface IPlanViewerItemContext
    {
    }
}
