namespace Presentation.Contract.Context
{
    /// <summary>
    /// Base context for an item (an issue or a process).
    /// </summary>
    public interface IItemContext
    {
    }
}
