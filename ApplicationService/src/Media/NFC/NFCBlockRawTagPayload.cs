/*
 * Raw NFC tag memory given as fixed-size blocks, with the block size and count stored as passed;
 * nothing checks that the count matches the number of blocks.
 */
using System.Collections.Generic;

namespace ApplicationService.Media.NFC
{
    using ApplicationService.Contract.Media.NFC;

    public class NFCBlockRawTagPayload : INFCBlockRawTagPayload
    {
        public NFCBlockRawTagPayload(int blockSize, int blockCount, IEnumerable<byte[]> blocks) 
        {
            this.BlockSize = blockSize;
            this.BlockCount = blockCount;
            this.Blocks = blocks;
        }

        public int BlockSize { get; }

        public int BlockCount { get; }

        public IEnumerable<byte[]> Blocks { get; }
    }
}
