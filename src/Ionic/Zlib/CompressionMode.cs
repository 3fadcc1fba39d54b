namespace Ionic.Zlib
{
    /// <summary>
    /// An enum indicating the disposition of a <c>ZlibCodec</c> object.
    /// This enum tracks whether the stream is encoding or decoding.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>
        /// The stream is in encoding (compression) mode.
        /// </summary>
        Compress= 0,
        /// <summary>
        /// The stream is in decoding (decompression) mode.
        /// </summary>
        Decompress
    }
}
