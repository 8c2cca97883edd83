/*
 * A response tagged VxInfoResponse that carries a VxInfoModel, which stays null unless set.
 */
using LormeBex.Models;

namespace LormeBex.Messages.Responses
{
    public class VxInfoResponse : BaseMessage
    {
        public VxInfoModel VxInfo { get; set; }

        public VxInfoResponse()
        {
            MessageType = "VxInfoResponse";
        }
    }
}
