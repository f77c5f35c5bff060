/*
 * Uploads a module's settings together with a schema hash.
 */
namespace Brarovo.Front.ConfigManagement.Common
{
	public class UpdatePluginSettingsMessage : IClientMessage
	{
		public int ModuleId { get; set; }
		public string SchemaHash { get; set; }
		public object Config { get; set; }
	}
}
