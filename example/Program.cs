/*
 * Runs the configuration flow in one process: an in-memory bus is installed as the factory's bus,
 * and subscriptions on it play the configuration service by printing each client message,
 * remembering the latest schema and upload, and answering a query with a push. A client from the
 * factory then sends a schema, settings, a query and two state reports. Last, a string dictionary
 * is written to XML and read back.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Brarovo.Front.ConfigManagement.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brarovo.Front.ConfigManagement.Example
{
	/// <summary>
	/// Plays the configuration service on an in-memory bus, then a module that uses a client.
	/// </summary>
	public class Program
	{
		public static void Main()
		{
			var bus = new InMemoryMessageBus();
			// Set before CreateClientAsync so that the client it creates publishes and listens on
			// this bus.
			MessageBus.Factory.Bus = bus;

			// The service: print what clients publish, answer a query with the last schema's
			// version and the last upload's hash and settings.
			UpdatePluginSettingsSchemaMessage schema = null;
			UpdatePluginSettingsMessage upload = null;
			// The bus delivers by a type test on the message, so this one handler sees every
			// published message that implements IClientMessage.
			bus.Subscribe<IClientMessage>(m => Console.WriteLine("{0} {1}", m.GetType().Name, JsonConvert.SerializeObject(m)));
			bus.Subscribe<UpdatePluginSettingsSchemaMessage>(m => schema = m);
			bus.Subscribe<UpdatePluginSettingsMessage>(m => upload = m);
			// The in-memory bus calls handlers synchronously, so this push reaches the client's
			// OnUpdateSettings before QuerySettings returns. Before any schema or upload, version,
			// hash and configuration are all null.
			bus.Subscribe<GetPluginConfigurationMessage>(m => bus.Publish(new PushPluginConfigurationMessage
			{
				ModuleId = m.ModuleId,
				Version = schema?.Version,
				SchemaHash = upload?.SchemaHash,
				Configuration = upload == null ? null : JObject.FromObject(upload.Config)
			}));

			// The module.
			var client = MessageBus.Factory.CreateClientAsync(CancellationToken.None).Result;
			client.OnUpdateSettings += (moduleId, hash, version, restart, config, overwriteToken) =>
				Console.WriteLine("OnUpdateSettings: module {0}, hash {1}, version {2}, restart {3}, config {4}, token {5}",
					moduleId, hash, version, restart, config?.ToString(Formatting.None), overwriteToken);
			client.UpdateSchema(7, "Example", "1.0", new { type = "object" }, "h1");
			client.UploadSettings(7, "h1", new { interval = 30 });
			// After the calls above, the push carries version "1.0", hash "h1" and
			// {"interval":30}.
			client.QuerySettings(7);
			client.SettingsUpdateStateChanged(7, "Failed", UpdateStateContext.FromException(new InvalidOperationException("interval too short")));
			client.SettingsUpdateStateChanged(7, "Conflicted", UpdateStateContext.Conflict(new { interval = 60 }, "token-1"));

			var dictionary = new StringDictionary { ["host"] = "localhost", ["port"] = "8080" };
			var serializer = new XmlSerializer(typeof(StringDictionary));
			var writer = new StringWriter();
			serializer.Serialize(writer, dictionary);
			Console.WriteLine(writer);
			// Reads back from the same XML text that was just printed.
			var read = (StringDictionary)serializer.Deserialize(new StringReader(writer.ToString()));
			foreach (var entry in read)
			{
				Console.WriteLine("{0} = {1}", entry.Key, entry.Value);
			}
		}
	}
}
