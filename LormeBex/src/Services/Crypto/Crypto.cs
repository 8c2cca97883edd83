/*
 * Protects strings with Windows DPAPI for the current user, with fixed extra entropy, and converts
 * between plain strings and SecureString. EncryptString encodes the text as UTF-16, protects it
 * and returns Base64. DecryptString reverses those steps and returns an empty SecureString if any
 * step throws, such as on bad Base64 or data protected for another user.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace LormeBex.Services.Crypto
{
  internal class Crypto : ICrypto
  {
    /// <summary>
    /// Mixed into every protect and unprotect call, so changing it leaves previously saved values
    /// undecryptable.
    /// </summary>
    static byte[] Entropy = Encoding.Unicode.GetBytes("{3DB957A4-A6DA-43A9-8C9C-443D0734C7A5}");

    public Crypto() {}

    public string EncryptString(SecureString input)
    {
      byte[] encryptedData = ProtectedData.Protect(Encoding.Unicode.GetBytes(ToInsecureString(input)),
        Entropy, DataProtectionScope.CurrentUser);
      return Convert.ToBase64String(encryptedData);
    }

    public SecureString DecryptString(string encryptedData)
    {
      try
      {
        byte[] decryptedData = ProtectedData.Unprotect(Convert.FromBase64String(encryptedData), Entropy, 
          DataProtectionScope.CurrentUser);
        return ToSecureString(Encoding.Unicode.GetString(decryptedData));
      }
      catch
      {
        return new SecureString();
      }
    }

    public SecureString ToSecureString(string input)
    {
      SecureString secureString = new SecureString();
      
      foreach (char c in input)
        secureString.AppendChar(c);
      secureString.MakeReadOnly();

      return secureString;
    }

    public string ToInsecureString(SecureString input)
    {
      string returnValue = string.Empty;
      IntPtr ptr = Marshal.SecureStringToBSTR(input);

      try
      {
        returnValue = Marshal.PtrToStringBSTR(ptr);
      }
      finally
      {
        // Zeroes the unmanaged copy before freeing it, while the returned managed string still
        // holds the plain text.
        Marshal.ZeroFreeBSTR(ptr);
      }

      return returnValue;
    }
  }
}
