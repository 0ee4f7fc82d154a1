using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.SecureChannel;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// The agent's service manager for the calls that answer only when their work has ended (a
    /// backup, a file's verification): they wait for the answer however long it takes, while the
    /// registered channel keeps its timeout for the other calls. A registered channel would serve
    /// every proxy of the agent's address, so this one's channel is not registered and the proxy
    /// hands each call to its sinks itself.
    /// </summary>
    internal class LongCallProxy : RealProxy
    {
        private readonly string _Url;
        private readonly IMessageSink _Sink;

        public LongCallProxy(string url)
            : base(typeof(IServiceManager_10))
        {
            _Url = url;
            // a timeout of -1 would leave the request's own 100 seconds
            var channel = new HttpClientChannel(new Hashtable { { "timeout", int.MaxValue } },
                new BinaryClientFormatterSinkProvider { Next = new ResponseBufferingSinkProvider() });
            string objectUri;
            _Sink = channel.CreateMessageSink(url, null, out objectUri);
        }

        public override IMessage Invoke(IMessage msg)
        {
            msg.Properties["__Uri"] = _Url;
            return _Sink.SyncProcessMessage(msg);
        }
    }
}
