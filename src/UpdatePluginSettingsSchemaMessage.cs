/*
 * Publishes a plugin's settings schema with its name, version and hash, for one module.
 */
using System;

namespace Brarovo.Front.ConfigManagement.Common
{
	public class UpdatePluginSettingsSchemaMessage : IClientMessage
	{
		public int ModuleId { get; set; }
		public string PluginName { get; set; }
		public string Version { get; set; }
		public string SchemaHash { get; set; }
		public object Schema { get; set; }
	}
}
