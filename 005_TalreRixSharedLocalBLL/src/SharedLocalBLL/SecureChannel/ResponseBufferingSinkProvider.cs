using System.Collections;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;

namespace TalreRix.SharedLocalBLL.SecureChannel
{
	/// <summary>
	/// Goes after the client's formatter provider. Mono's HTTP client channel hands the response
	/// stream on without closing it, so each call keeps its connection until the stream is
	/// collected, and the third call to the same agent waits for a free one. This sink copies
	/// the response and closes the stream at once.
	/// </summary>
	public class ResponseBufferingSinkProvider : IClientChannelSinkProvider
	{
		public IClientChannelSinkProvider Next { get; set; }

		public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
		{
			var next = Next == null ? null : Next.CreateSink(channel, url, remoteChannelData);
			return next == null ? null : new Sink(next);
		}

		private class Sink : IClientChannelSink
		{
			private readonly IClientChannelSink _Next;

			public Sink(IClientChannelSink next)
			{
				_Next = next;
			}

			public IClientChannelSink NextChannelSink
			{
				get { return _Next; }
			}

			public IDictionary Properties
			{
				get { return null; }
			}

			public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream,
				out ITransportHeaders responseHeaders, out Stream responseStream)
			{
				Stream stream;
				_Next.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out stream);
				var copy = new MemoryStream();
				using (stream)
					stream.CopyTo(copy);
				copy.Position = 0;
				responseStream = copy;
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
