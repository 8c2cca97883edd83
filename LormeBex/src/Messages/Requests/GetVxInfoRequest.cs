/*
 * A payload-free request tagged GetVxInfoRequest through the inherited MessageType.
 */
namespace LormeBex.Messages.Requests
{
    public class GetVxInfoRequest : BaseMessage
    {
        public GetVxInfoRequest()
        {
            MessageType = "GetVxInfoRequest";
        }
    }
}
