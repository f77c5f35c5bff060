/*
 * Message that asks for the configuration held for one module.
 */
namespace Brarovo.Front.ConfigManagement.Common
{
	public class GetPluginConfigurationMessage : IClientMessage
	{
		public int ModuleId { get; set; }
	}
}
