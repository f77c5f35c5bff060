/*
 * Checks MessageBusConfigurationServiceClient over a fresh InMemoryMessageBus. Outgoing calls are
 * tested by capturing the single message of the expected type. Incoming pushes are tested by
 * publishing a PushPluginConfigurationMessage and recording what OnUpdateSettings receives. Other
 * tests cover the UpdateStateContext factories and client creation through the factory. The
 * factory test sets the static MessageBus.Factory.Bus, which stays set for later code in the same
 * process.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Brarovo.Front.ConfigManagement.Common.Tests
{
	public class ConfigurationServiceClientTests
	{
		/// <summary>
		/// Runs call on a client over a new bus and returns the one TMessage published.
		/// </summary>
		private static TMessage Published<TMessage>(Action<MessageBusConfigurationServiceClient> call)
		{
			var bus = new InMemoryMessageBus();
			var published = new List<TMessage>();
			// Subscribed before the client is built, so anything it publishes from construction on
			// is captured.
			bus.Subscribe<TMessage>(published.Add);
			call(new MessageBusConfigurationServiceClient(bus));
			// Fails on zero messages or more than one of this type, so an extra publish also
			// breaks the test.
			return Assert.Single(published);
		}

		[Fact]
		public void QuerySettingsPublishesTheModuleId()
		{
			Assert.Equal(7, Published<GetPluginConfigurationMessage>(client => client.QuerySettings(7)).ModuleId);
		}

		[Fact]
		public void UpdateSchemaPublishesNameHashVersionAndSchema()
		{
			var schema = new object();
			var message = Published<UpdatePluginSettingsSchemaMessage>(client => client.UpdateSchema(7, "plugin", "1.2", schema, "hash"));
			Assert.Equal(7, message.ModuleId);
			Assert.Equal("plugin", message.PluginName);
			Assert.Equal("hash", message.SchemaHash);
			Assert.Equal("1.2", message.Version);
			// Same, not Equal: the schema object must arrive as the identical reference.
			Assert.Same(schema, message.Schema);
		}

		[Fact]
		public void UploadSettingsPublishesHashAndSettings()
		{
			var settings = new object();
			var message = Published<UpdatePluginSettingsMessage>(client => client.UploadSettings(7, "hash", settings));
			Assert.Equal(7, message.ModuleId);
			Assert.Equal("hash", message.SchemaHash);
			Assert.Same(settings, message.Config);
		}

		[Fact]
		public void SettingsUpdateStateChangedPublishesStateAndConflictContext()
		{
			var config = new object();
			var context = UpdateStateContext.Conflict(config, "token");
			var message = Published<SettingsUpdateStateMessage>(client => client.SettingsUpdateStateChanged(7, "Conflicted", context));
			Assert.Equal(7, message.ModuleId);
			Assert.Equal("Conflicted", message.State);
			Assert.Same(context, message.Details);
			// A conflict context is expected to hold the group "Conflict", the very config object
			// and the overwrite token under these keys.
			Assert.Equal("Conflict", context["group"]);
			Assert.Same(config, context["config"]);
			Assert.Equal("token", context["overwriteToken"]);
		}

		[Fact]
		public void FromExceptionKeepsMessagesAndOnlyTheDirectInnersOfAnAggregate()
		{
			var context = UpdateStateContext.FromException(new InvalidOperationException("failed"));
			Assert.Equal("Info", context["group"]);
			// A plain exception gives one message, its own Message.
			Assert.Equal(new[] { "failed" }, context["messages"]);

			var nested = new AggregateException(new Exception("deep"));
			var aggregate = UpdateStateContext.FromException(new AggregateException(new Exception("first"), nested));
			Assert.Equal("Info", aggregate["group"]);
			// Only direct inner exceptions are read: the nested aggregate contributes its own
			// Message, and "deep" does not appear.
			Assert.Equal(new[] { "first", nested.Message }, aggregate["messages"]);

			Assert.Null(UpdateStateContext.FromException(null));
		}

		[Fact]
		public void PushedConfigurationReachesOnUpdateSettingsInTheDelegatesOrder()
		{
			var bus = new InMemoryMessageBus();
			var client = new MessageBusConfigurationServiceClient(bus);
			var config = new JObject { ["interval"] = 30 };
			object[] received = null;
			client.OnUpdateSettings += (moduleId, hash, version, restart, configuration, overwriteToken) =>
				received = new object[] { moduleId, hash, version, restart, configuration, overwriteToken };
			bus.Publish(new PushPluginConfigurationMessage
			{
				ModuleId = 7,
				Version = "1.2",
				SchemaHash = "hash",
				Configuration = config,
				ForceRestart = true,
				OverwriteToken = "token"
			});
			// The handler's arguments come in the delegate's order, with hash before version,
			// unlike the message's property order.
			Assert.Equal(new object[] { 7, "hash", "1.2", true, config, "token" }, received);
		}

		[Fact]
		public void AThrowingHandlerStaysInTheClientAndDisposeStopsDelivery()
		{
			var bus = new InMemoryMessageBus();
			var client = new MessageBusConfigurationServiceClient(bus);
			var calls = 0;
			client.OnUpdateSettings += (moduleId, hash, version, restart, configuration, overwriteToken) =>
			{
				calls++;
				throw new InvalidOperationException("handler failed");
			};
			// The bus runs handlers synchronously, so this Publish would throw here if the client
			// let its handler's exception escape.
			bus.Publish(new PushPluginConfigurationMessage { ModuleId = 7 });
			client.Dispose();
			// After Dispose the client no longer receives pushes, so calls stays at 1.
			bus.Publish(new PushPluginConfigurationMessage { ModuleId = 7 });
			Assert.Equal(1, calls);
		}

		[Fact]
		public async Task FactoryCreatesClientsOnItsBusUnlessCancelled()
		{
			var bus = new InMemoryMessageBus();
			MessageBus.Factory.Bus = bus;
			// Echoes each query's module id back as a push, so received becomes 7 only if the
			// client uses this bus.
			bus.Subscribe<GetPluginConfigurationMessage>(m => bus.Publish(new PushPluginConfigurationMessage { ModuleId = m.ModuleId }));
			var client = await MessageBus.Factory.CreateClientAsync(CancellationToken.None);
			var received = 0;
			client.OnUpdateSettings += (moduleId, hash, version, restart, configuration, overwriteToken) => received = moduleId;
			client.QuerySettings(7);
			Assert.Equal(7, received);

			// The token is already cancelled, so the returned task is expected to end cancelled
			// rather than produce a client.
			var cancelled = MessageBus.Factory.CreateClientAsync(new CancellationToken(true));
			await Assert.ThrowsAnyAsync<OperationCanceledException>(() => cancelled);
			Assert.True(cancelled.IsCanceled);
		}
	}
}
