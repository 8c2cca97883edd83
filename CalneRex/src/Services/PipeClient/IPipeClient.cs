/*
 * Sends messages over the named pipe, either one way with a success flag or as a request whose
 * reply is parsed as T.
 */
using System.IO.Pipes;
using System.Threading.Tasks;
using LormeBex.Messages;
using LormeBex.Messages.Requests;
using LormeBex.Messages.Responses;

#pragma warning disable SA1200
namespace CalneRex.Services.PipeClient
{
    internal interface IPipeClient
    {
        Task<bool> SendMessage(BaseMessage request);
        Task<T> SendAndGetMessage<T>(BaseMessage request) where T : BaseMessage;
    }
}
