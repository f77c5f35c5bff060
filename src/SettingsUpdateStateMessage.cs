/*
 * Reports a module's settings update state by name, with optional detail data.
 */
using Newtonsoft.Json;

namespace Brarovo.Front.ConfigManagement.Common
{
	public class SettingsUpdateStateMessage : IClientMessage
	{
		public int ModuleId { get; set; }
		public string State { get; set; }
		public object Details { get; set; }
	}
}
