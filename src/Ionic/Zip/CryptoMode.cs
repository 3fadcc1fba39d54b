/*
 * Whether a crypto operation encrypts or decrypts; Encrypt is 0.
 */
namespace Ionic.Zip
{
    internal enum CryptoMode
    {
        Encrypt,
        Decrypt
    }
}
