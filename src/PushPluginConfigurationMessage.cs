/*
 * Configuration pushed to one module, with its version, schema hash, restart flag and overwrite
 * token, as raised through OnUpdateSettings.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Brarovo.Front.ConfigManagement.Common
{
	public class PushPluginConfigurationMessage : IServerMessage
	{
		public int ModuleId { get; set; }
		public string Version { get; set; }
		public string SchemaHash { get; set; }
		public JObject Configuration { get; set; }
		public bool ForceRestart { get; set; }
		public string OverwriteToken { get; set; }
	}
}
