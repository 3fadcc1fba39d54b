namespace Ionic.Zlib
{
    /// <summary>
    /// An enum indicating a suggested compression strategy. This is used internally
    /// by the ZLIB encoder/decoder to try to find the best values to be used for 
    /// the deflate algorithm. You can also set it explicitly.
    /// </summary>
    public enum CompressionStrategy
    {
        /// <summary>
        /// The default strategy is probably the best for normal data.
        /// </summary>
        Default= 0,
        /// <summary>
        /// The <c>Filtered</c> strategy is intended to be used for data produced by a
        /// filter (or predictor).  Filtered data consists mostly of small values with a
        /// somewhat random distribution.  In this case, the compression algorithm is tuned to
        /// compress them better.  The effect of <c>Filtered</c> is to force more Huffman
        /// coding and less string matching; it is a half-step between <c>Default</c> and
        /// <c>HuffmanOnly</c>.
        /// </summary>
        Filtered= 1,
        /// <summary>
        /// Using <c>HuffmanOnly</c> will force the compressor to do Huffman encoding only, with no
        /// string matching.
        /// </summary>
        HuffmanOnly= 2,
    }
}
