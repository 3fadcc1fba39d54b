/*
 * Stream wrapper formats with explicit values 1950, 1951 and 1952 for ZLIB, DEFLATE and GZIP.
 */
namespace Ionic.Zlib
{
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }
}
