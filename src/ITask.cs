namespace Sage.UI.AppShell
{
	/// <summary>
	/// A task of the app shell.
	/// </summary>
	public interface ITask
	{
		string ID { get; }
	}
}
