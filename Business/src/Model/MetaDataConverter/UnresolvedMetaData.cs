/*
 * Exposes the inherited Object as MetaData, with both accessors reading and writing that same
 * storage.
 */
namespace Business.Model.MetaDataConverter
{
    class UnresolvedMetaData<B> : UnresolvedObject<B>, IUnresolvedMetaData<B>
    {
        public virtual B MetaData
        {
            get => Object;
            set => Object = value;
        }
    }
}
