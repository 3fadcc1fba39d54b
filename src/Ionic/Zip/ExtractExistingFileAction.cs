/*
 * What extraction does when the target file already exists; Throw is 0 and the default.
 */
namespace Ionic.Zip
{
    public enum ExtractExistingFileAction
    {
        Throw,
        OverwriteSilently,
        DoNotOverwrite,
        InvokeExtractProgressEvent,
    }
}
