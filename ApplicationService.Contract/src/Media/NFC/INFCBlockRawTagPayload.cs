/*
 * A tag payload read as blocks, with the block size, the block count and each block's bytes.
 */
using System.Collections.Generic;

namespace ApplicationService.Contract.Media.NFC
{
    public interface INFCBlockRawTagPayload : INFCTagPayload
    {
        int BlockSize { get; }

        int BlockCount { get; }

        IEnumerable<byte[]> Blocks { get; }
    }
}
