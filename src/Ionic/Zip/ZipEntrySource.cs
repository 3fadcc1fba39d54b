/*
 * Where an entry's content comes from; None is 0 and the default, followed by six source kinds.
 */
using System.IO;


namespace Ionic.Zip
{
    public enum ZipEntrySource
    {
        None,
        FileSystem,
        Stream,
        ZipFile,
        WriteDelegate,
        JitStream,
        ZipOutputStream,
    }
}
