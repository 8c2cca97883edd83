/*
 * Incoming event with its Gpf1, operation id, source device and key-value properties, where the
 * constructor makes the property list empty rather than null.
 */
using System.Collections.Generic;

namespace LormeBex.Services.VxSdk.Types
{
  public class NewVxEvent
  {
    public string Gpf1 { get; set; }
    public string OperationId { get; set; }
    public string SourceDeviceId { get; set; }
    public List<KeyValuePair<string, string>> Properties { get; set; }

    public NewVxEvent()
    {
      Properties = new List<KeyValuePair<string, string>>();
    }
  }
}
