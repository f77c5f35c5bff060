namespace Brarovo.Front.ConfigManagement.Common
{
	/// <summary>
	/// A message that a client publishes for the configuration service.
	/// </summary>
	public interface IClientMessage : IMessage
	{
	}
}
