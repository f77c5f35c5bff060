/*
 * Anything that carries the numeric identifier of the module it concerns.
 */
namespace Brarovo.Front.ConfigManagement.Common
{
	public interface IMessage
	{
		int ModuleId { get; }
	}
}
