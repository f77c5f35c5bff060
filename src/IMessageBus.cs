/*
 * Typed publish and subscribe; Subscribe returns an IDisposable handle for the subscription.
 */
using System;

namespace Brarovo.Front.ConfigManagement.Common
{
	public interface IMessageBus
	{
		void Publish<TMessage>(TMessage message);
		IDisposable Subscribe<TMessage>(Action<TMessage> handler);
	}
}
