/*
 * A payload-free response tagged PingResponse through its inherited MessageType.
 */
namespace LormeBex.Messages.Responses
{
    public class PingResponse : BaseMessage
    {
        public PingResponse()
        {
            MessageType = "PingResponse";
        }
    }
}
