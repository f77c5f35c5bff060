namespace Brarovo.Front.ConfigManagement.Common
{
	/// <summary>
	/// A message that the configuration service pushes to its clients.
	/// </summary>
	public interface IServerMessage : IMessage
	{
	}
}
