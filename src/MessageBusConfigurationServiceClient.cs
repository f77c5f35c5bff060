/*
 * Carries the configuration service contract over an IMessageBus. Each outgoing call builds one
 * message from its arguments and publishes it. Pushed configuration arrives through a subscription
 * made in the constructor and is raised as OnUpdateSettings. Dispose releases that subscription.
 */
using System;
using System.Diagnostics;
using Newtonsoft.Json.Linq;

namespace Brarovo.Front.ConfigManagement.Common
{
	public class MessageBusConfigurationServiceClient : IConfigurationServiceClient, IDisposable
	{
		private readonly IMessageBus bus;
		private readonly IDisposable subscription;

		public MessageBusConfigurationServiceClient(IMessageBus bus)
		{
			this.bus = bus;
			// The bus must not be null, since Subscribe is called on it here. The handler reads
			// OnUpdateSettings at dispatch time, so handlers attached after construction still
			// receive messages.
			subscription = bus.Subscribe<PushPluginConfigurationMessage>(m =>
			{
				try
				{
					OnUpdateSettings?.Invoke(m.ModuleId, m.SchemaHash, m.Version, m.ForceRestart, m.Configuration, m.OverwriteToken);
				}
				catch (Exception e)
				{
					// Handler exceptions are traced and swallowed, so a failing subscriber does
					// not propagate an error back into the bus's delivery.
					Trace.TraceError("Error dispatching UpdateConfiguration message {0}", e);
				}
			});
		}

		public void QuerySettings(int moduleId)
		{
			this.bus.Publish(new GetPluginConfigurationMessage
			{
				ModuleId = moduleId
			});
		}

		public void UpdateSchema(int moduleId, string name, string version, object schema, string hash)
		{
			this.bus.Publish(new UpdatePluginSettingsSchemaMessage
			{
				ModuleId = moduleId,
				PluginName = name,
				SchemaHash = hash,
				Version = version,
				Schema = schema
			});
		}

		public void UploadSettings(int moduleId, string hash, object settings)
		{
			this.bus.Publish(new UpdatePluginSettingsMessage
			{
				ModuleId = moduleId,
				SchemaHash = hash,
				Config = settings
			});
		}

		public void SettingsUpdateStateChanged(int moduleId, string stateName, UpdateStateContext context = null)
		{
			this.bus.Publish(new SettingsUpdateStateMessage
			{
				ModuleId = moduleId,
				State = stateName,
				Details = context
			});
		}

		public event SetPluginConfigurationHandler OnUpdateSettings;

		public void Dispose()
		{
			this.subscription?.Dispose();
		}
	}
}
