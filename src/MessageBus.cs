namespace Brarovo.Front.ConfigManagement.Common
{
	public static class MessageBus
	{
		/// <summary>
		/// One shared instance, created when MessageBus is first used.
		/// </summary>
		public static readonly MessageBusFactory Factory = new MessageBusFactory();

		public class MessageBusFactory
		{
		}
	}
}
