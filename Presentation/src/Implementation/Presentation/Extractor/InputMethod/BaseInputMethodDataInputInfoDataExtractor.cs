/*
 * Pairs the text taken from an input with a DataInputInfo describing how it was entered.
 * Subclasses supply both halves, and Extract evaluates GetText before GetDataInputInfo. By default
 * every input is extractable and a perfect match.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor.InputMethod
{
    public abstract class BaseInputMethodDataInputInfoDataExtractor<TData> : IDataExtractor<TData, (string Text, DataInputInfo dataInputInfo)>
    {
        public virtual bool CanExtract(TData rawData)
        {
            return true;
        }

        public (string Text, DataInputInfo dataInputInfo) Extract(TData rawData)
        {
            return (
                GetText(rawData),
                GetDataInputInfo(rawData)
            );
        }

        public virtual bool IsPerfectMatch(TData rawData)
        {
            return true;
        }

        protected abstract string GetText(TData data);

        protected abstract DataInputInfo GetDataInputInfo(TData data);
    }
}
