/*
 * Signature field metadata: unsigned width and height of the captured image plus its file format
 * type, alongside the inherited DataInputInfo.
 */
using Business.Contract.Model.Issue.Field.MetaData;
using Common.Contract;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class SignatureIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData,
        ISignatureIssueFieldHistoryMetaData
    {
        public uint Width { get; set; }
        public uint Height { get; set; }
        public FileFormatType ImageType { get; set; }
    }
}
