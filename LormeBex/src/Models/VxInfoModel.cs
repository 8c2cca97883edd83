/*
 * Holds the VX host, port, username and password as bindable properties and copies them to and
 * from the user settings store. FromSettings decrypts the stored password through ICrypto, and
 * ToSettings encrypts it before saving, so settings hold only the Base64 encrypted form.
 */
using System.Runtime.CompilerServices;
using Prism.Mvvm;
using LormeBex.Properties;
using LormeBex.Services.Crypto;

namespace LormeBex.Models
{
  public class VxInfoModel : BindableBase
  {
    /// <summary>
    /// Runs once before the first use of the class: while UpgradeRequired is still true, it pulls
    /// values saved under a previous settings version, then clears the flag and saves so later
    /// starts skip this.
    /// </summary>
    static VxInfoModel()
    {
      if (Settings.Default.UpgradeRequired)
      {
        Settings.Default.Upgrade();
        Settings.Default.UpgradeRequired = false;
        Settings.Default.Save();
      }
    }

    private string _vxHost;
    private ushort _vxPort;
    private string _vxUsername;
    private string _vxPassword;

    /// <summary>
    /// A stored password that fails to decrypt becomes an empty string, because DecryptString
    /// returns an empty SecureString on any failure.
    /// </summary>
    public static VxInfoModel FromSettings(ICrypto crypto)
    {
      return new VxInfoModel
      {
        VxHost = Settings.Default.VxHost,
        VxPort = Settings.Default.VxPort,
        VxUsername = Settings.Default.VxUsername,
        VxPassword = crypto.ToInsecureString(crypto.DecryptString(Settings.Default.VxPassword))
      };
    }

    public VxInfoModel()
    {
      VxPort = 443;
    }

    public string VxHost
    {
      get => _vxHost;
      set => SetProperty(ref _vxHost, value);
    }

    public ushort VxPort
    {
      get => _vxPort;
      set => SetProperty(ref _vxPort, value);
    }

    public string VxUsername
    {
      get => _vxUsername;
      set => SetProperty(ref _vxUsername, value);
    }

    public string VxPassword
    {
      get => _vxPassword;
      set => SetProperty(ref _vxPassword, value);
    }

    public void ToSettings(ICrypto crypto)
    {
      Settings.Default.VxHost = VxHost;
      Settings.Default.VxPort = VxPort;
      Settings.Default.VxUsername = VxUsername;
      Settings.Default.VxPassword = crypto.EncryptString(crypto.ToSecureString(VxPassword));
      Settings.Default.Save();
    }
  }
}
