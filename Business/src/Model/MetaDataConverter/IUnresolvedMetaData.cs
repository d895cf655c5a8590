namespace Business.Model.MetaDataConverter
{
    /// <summary>
    /// Unresolved data
    /// </summary>
    public interface IUnresolvedMetaData<B> : IUnresolvedObject<B>
    {
        /// <summary>
        /// Metadata available before resolution.
        /// </summary>
        B MetaData { get; }
    }
}
