namespace Sage.UI.AppShell
{
	/// <summary>
	/// The application shell that loads and evaluates the task policies.
	/// </summary>
	public interface IAppShell
	{
		string ID { get; }
		IDataStore GlobalDataStore { get; }
	}
}
