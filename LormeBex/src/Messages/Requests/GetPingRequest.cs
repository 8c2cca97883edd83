/*
 * A request with no payload, tagged GetPingRequest through MessageType.
 */
namespace LormeBex.Messages.Requests
{
    public class GetPingRequest : BaseMessage
    {
        public GetPingRequest()
        {
            MessageType = "GetPingRequest";
        }
    }
}
