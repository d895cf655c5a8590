namespace Business.Contract.Service
{
    /// <summary>
    /// Marks a field history entry that carries no value, whatever the item kind.
    /// </summary>
    public interface IEmptyFieldHistoryInfo
    {
    }
}
