/*
 * Zip encryption choices: None is 0, PkzipWeak is 1 by implicit numbering, Unsupported is 4.
 */
namespace Ionic.Zip
{
    public enum EncryptionAlgorithm
    {
        None = 0,
        PkzipWeak,
        Unsupported = 4,
    }
}
