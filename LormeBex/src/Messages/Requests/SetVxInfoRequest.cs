/*
 * A request tagged SetVxInfoRequest that carries a VxInfoModel, left null until it is assigned.
 */
using LormeBex.Models;

namespace LormeBex.Messages.Requests
{
    public class SetVxInfoRequest : BaseMessage
    {
        public VxInfoModel VxInfo { get; set; }

        public SetVxInfoRequest()
        {
            MessageType = "SetVxInfoRequest";
        }
    }
}
