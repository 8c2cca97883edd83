/*
 * Opens a new pipe connection for each call, writes the request as JSON and waits until the server
 * has drained it. When a reply is wanted, it reads one message and parses it. Failures, including
 * a connect that times out, are logged and returned as false or null instead of being thrown, so
 * callers must test the result.
 */
using System;
using System.IO.Pipes;
using System.Threading.Tasks;
using NLog;
using CalneRex.Services.PipeClient.Types;
using Const = CalneRex.Services.PipeClient.Types.Const;
using LormeBex.Extensions;
using LormeBex.Global;
using LormeBex.Messages;
using Newtonsoft.Json;

namespace CalneRex.Services.PipeClient
{
    internal class PipeClient : IPipeClient
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        public PipeClient()
        {
        }

        public async Task<bool> SendMessage(BaseMessage request)
        {
            var success = false;

            try
            {
                using (var pipe = new NamedPipeClientStream(LormeBex.Global.Const.PipeServerName, LormeBex.Global.Const.PipeName, PipeDirection.Out))
                {
                    // Waits up to PipeTimeoutMs, which is 15 seconds, for the server. After that
                    // ConnectAsync throws TimeoutException, which lands in the catch below.
                    await pipe.ConnectAsync(Const.PipeTimeoutMs);

                    pipe.ReadMode = PipeTransmissionMode.Message;

                    using (var writer = new OpenStreamWriter(pipe))
                    {
                        var json = JsonConvert.SerializeObject(request);

                        await writer.WriteAsync(json);

                        await Task.Run(() => pipe.WaitForPipeDrain());
                    }

                    success = true;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Threw while sending a message to the pipe server");
            }

            return success;
        }

        public async Task<T> SendAndGetMessage<T>(BaseMessage request) where T : BaseMessage
        {
            T response = null;

            try
            {
                using (var pipe = new NamedPipeClientStream(LormeBex.Global.Const.PipeServerName, LormeBex.Global.Const.PipeName, PipeDirection.InOut))
                {
                    await pipe.ConnectAsync(Const.PipeTimeoutMs);

                    // Message mode lets ReadMessage take the server's reply as one unit.
                    pipe.ReadMode = PipeTransmissionMode.Message;

                    using (var writer = new OpenStreamWriter(pipe))
                    {
                        var json = JsonConvert.SerializeObject(request);

                        await writer.WriteAsync(json);

                        // WaitForPipeDrain blocks until the server has read everything, so it runs
                        // on the thread pool, and the reply is read only after it returns.
                        await Task.Run(() => pipe.WaitForPipeDrain());
                    }

                    // A reply that is not valid JSON throws into the catch and yields null, the
                    // same result as when no server answers.
                    var message = await pipe.ReadMessage();

                    response = JsonConvert.DeserializeObject<T>(message);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Threw while sending and getting message to/from the pipe server");
            }

            return response;
        }
    }
}
