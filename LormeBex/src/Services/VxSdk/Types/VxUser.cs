/*
 * Wraps an SDK User and exposes its fields read-only. FullName joins first and last name with a
 * space and falls back to Name when IsValid rejects the joined text.
 */
using LormeBex.Extensions;

namespace LormeBex.Services.VxSdk.Types
{
  using CPPCli;

  public class VxUser
  {
    private readonly User _user;

    public string Id => _user.Id;
    public string FirstName => _user.FirstName;
    public string LastName => _user.LastName;
    public string Name => _user.Name;
    public string Email => _user.Email;

    public VxUser(User user)
    {
      _user = user;
    }

    public string FullName
    {
      get
      {
        var fn = FirstName + " " + LastName;
        return fn.IsValid() ? fn : Name;
      }
    }
  }
}
