/*
 * Zip compression method codes as used by the ZIP format: 0 stores data unchanged, 8 is Deflate.
 */
namespace Ionic.Zip
{
    public enum CompressionMethod
    {
        None = 0,
        Deflate = 8,
    }
}
