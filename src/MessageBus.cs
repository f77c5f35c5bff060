using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Front.ConfigManagement.Common
{
	public static class MessageBus
	{
		/// <summary>
		/// One shared instance, created when MessageBus is first used.
		/// </summary>
		public static readonly MessageBusFactory Factory = new MessageBusFactory();

		public class MessageBusFactory : IConfigurationServiceClientFactory
		{
			/// <summary>
			/// The bus that clients are created on; set by the program that owns the transport.
			/// </summary>
			public IMessageBus Bus { get; set; }

			public Task<IConfigurationServiceClient> CreateClientAsync(CancellationToken token)
			{
				return Task.Run<IConfigurationServiceClient>(() => new MessageBusConfigurationServiceClient(this.Bus), token);
			}
		}
	}
}
