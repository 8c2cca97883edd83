/*
 * Maps each Gpf1 key to its cameras, with one entry per key.
 */
using System.Collections.Generic;

namespace LormeBex.Services.VxSdk.Types
{
  public class CameraAssociations : Dictionary<string, List<CameraInfo>> { }
}
