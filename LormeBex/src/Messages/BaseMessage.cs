/*
 * Message base; each subclass sets MessageType, empty here, to its own class name.
 */
namespace LormeBex.Messages
{
    public class BaseMessage
    {
        public string MessageType { get; set; }

        public BaseMessage()
        {
            MessageType = string.Empty;
        }
    }
}
