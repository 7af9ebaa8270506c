// Stand-in for the outside messaging library: the dispatcher types that the policies reach
// through the app shell.
namespace Sage.Messaging
{
	/// <summary>
	/// Dispatches messages to their targets.
	/// </summary>
	public interface IMessageTargetDispatcher
	{
	}

	/// <summary>
	/// The message dispatchers of an app shell, by name.
	/// </summary>
	public interface IMessageTargetDispatchers
	{
		IMessageTargetDispatcher this[string name] { get; }
	}
}
