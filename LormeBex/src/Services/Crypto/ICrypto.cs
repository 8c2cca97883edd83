/*
 * A contract for encrypting a SecureString to text and back, and for converting between
 * SecureString and a plain string.
 */
using System.Security;

namespace LormeBex.Services.Crypto
{
    public interface ICrypto
    {
        SecureString DecryptString(string encryptedData);
        string EncryptString(SecureString input);
        string ToInsecureString(SecureString input);
        SecureString ToSecureString(string input);
    }
}
