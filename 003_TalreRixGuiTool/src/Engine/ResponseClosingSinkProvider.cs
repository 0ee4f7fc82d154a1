using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// Sits between the formatter and the HTTP transport of the GUI's client channel: reads each
    /// response into memory and closes the transport's stream. Mono's HTTP client channel leaves
    /// that stream open, which holds the connection, so that after two calls to an agent the third
    /// waits for a free connection until it times out.
    /// </summary>
    internal class ResponseClosingSinkProvider : IClientChannelSinkProvider
    {
        public IClientChannelSinkProvider Next { get; set; }

        public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
        {
            return new Sink(Next.CreateSink(channel, url, remoteChannelData));
        }

        private class Sink : IClientChannelSink
        {
            private readonly IClientChannelSink _Next;

            public Sink(IClientChannelSink next)
            {
                _Next = next;
            }

            public IClientChannelSink NextChannelSink { get { return _Next; } }

            public IDictionary Properties { get { return _Next.Properties; } }

            public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream,
                out ITransportHeaders responseHeaders, out Stream responseStream)
            {
                _Next.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
                var buffer = new MemoryStream();
                using (responseStream)
                    responseStream.CopyTo(buffer);
                buffer.Position = 0;
                responseStream = buffer;
            }

            public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
            {
                _Next.AsyncProcessRequest(sinkStack, msg, headers, stream);
            }

            public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
            {
                sinkStack.AsyncProcessResponse(headers, stream);
            }

            public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
            {
                return _Next.GetRequestStream(msg, headers);
            }
        }
    }
}
