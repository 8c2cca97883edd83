/*
 * Pairs one Gpf1 key with the cameras to link for it.
 */
using System.Collections.Generic;

namespace LormeBex.Services.VxSdk.Types
{
  public class CameraAssociation
  {
    public string Gpf1 { get; set; }
    public List<CameraInfo> AssociatedCameras { get; set; }
  }
}
