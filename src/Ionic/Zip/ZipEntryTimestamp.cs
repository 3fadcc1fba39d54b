using System;

namespace Ionic.Zip
{
    /// <summary>
    /// Flags: DOS | Windows is 3; None is 0, the empty set.
    /// </summary>
    [Flags]
    public enum ZipEntryTimestamp
    {
        None   = 0,
        DOS    = 1,
        Windows= 2, // role reserved, not supported
        Unix   = 4, // role reserved, not supported
        InfoZip1 = 8, // role reserved, not supported
    }

}
