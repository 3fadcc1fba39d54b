/*
 * Picks which file time to use: atime, mtime or ctime, with atime as 0.
 */
namespace Ionic
{
    internal enum WhichTime
    {
        atime,
        mtime,
        ctime
    }
}
