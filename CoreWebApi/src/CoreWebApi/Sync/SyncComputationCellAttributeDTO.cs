using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// One spreadsheet cell of a computation template, named by sheet and cell.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncComputationCellAttributeDTO
    {
        public string VersionReference { get; set; } = string.Empty;
        public string Sheet { get; set; } = string.Empty;
        public string Cell { get; set; } = string.Empty;
    }
}
