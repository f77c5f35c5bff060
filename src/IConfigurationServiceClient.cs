/*
 * Contract for a module's link to the configuration service: calls that send a settings query, a
 * schema, settings and an update state, plus an event raised when configuration is pushed back.
 */
using Newtonsoft.Json.Linq;

namespace Brarovo.Front.ConfigManagement.Common
{
	public delegate void SetPluginConfigurationHandler(int moduleId, string hash, string version, bool restart, JObject config, string overwriteToken);

	public interface IConfigurationServiceClient
    {
		void QuerySettings(int moduleId);
	    void UpdateSchema(int moduleId, string name, string version, object schema, string hash);
		void UploadSettings(int moduleId, string hash, object settings);
	    void SettingsUpdateStateChanged(int moduleId, string stateName, UpdateStateContext context = null);

	    event SetPluginConfigurationHandler OnUpdateSettings;
    }
}
