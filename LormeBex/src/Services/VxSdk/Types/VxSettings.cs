/*
 * Stored settings, whose association map starts empty rather than null.
 */
namespace LormeBex.Services.VxSdk.Types
{
  public class VxSettings
  {
    public CameraAssociations CameraAssociations { get; set; }

    public VxSettings()
    {
      CameraAssociations = new CameraAssociations();
    }
  }
}
