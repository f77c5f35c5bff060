// Stand-in for the bus transport that joins clients to the configuration service, a server that
// is not part of this library: it delivers each published message in this process.
using System;
using System.Collections.Generic;

namespace Brarovo.Front.ConfigManagement.Common
{
	/// <summary>
	/// Publish hands the message to every handler subscribed for a type that the message has.
	/// </summary>
	public class InMemoryMessageBus : IMessageBus
	{
		private readonly List<Action<object>> handlers = new List<Action<object>>();

		public void Publish<TMessage>(TMessage message)
		{
			Action<object>[] current;
			lock (this.handlers)
			{
				current = this.handlers.ToArray();
			}
			foreach (var deliver in current)
			{
				deliver(message);
			}
		}

		public IDisposable Subscribe<TMessage>(Action<TMessage> handler)
		{
			Action<object> deliver = message =>
			{
				if (message is TMessage typed)
				{
					handler(typed);
				}
			};
			lock (this.handlers)
			{
				this.handlers.Add(deliver);
			}
			return new Subscription(() =>
			{
				lock (this.handlers)
				{
					this.handlers.Remove(deliver);
				}
			});
		}

		private class Subscription : IDisposable
		{
			private readonly Action unsubscribe;

			public Subscription(Action unsubscribe)
			{
				this.unsubscribe = unsubscribe;
			}

			public void Dispose()
			{
				this.unsubscribe();
			}
		}
	}
}
