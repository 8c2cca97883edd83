/*
 * Camera name and id, copied from an SDK DataSource or set by deserialization.
 */
using CPPCli;

namespace LormeBex.Services.VxSdk.Types
{
  public class CameraInfo
  {
    public string Name { get; set; }
    public string Id { get; set; }

    public CameraInfo() { }

    public CameraInfo(DataSource dataSource)
    {
      Name = dataSource.Name;
      Id = dataSource.Id;
    }
  }
}
