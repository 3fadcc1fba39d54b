/*
 * Delegate choosing a CompressionLevel from a file's local name and its name in the archive.
 */
using System;
using Ionic.Zlib;

namespace Ionic.Zip
{
    public delegate CompressionLevel SetCompressionCallback(String localFileName, String fileNameInArchive);
}
