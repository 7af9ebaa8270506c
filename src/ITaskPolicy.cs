namespace Sage.UI.AppShell
{
	/// <summary>
	/// A policy that the app shell initializes and applies to a task.
	/// </summary>
	public interface ITaskPolicy
	{
		void Initialize( IAppShell appshell );
		void InitializeFromXml( IAppShell appshell, string xmlInfo );
		void Apply( ITask task );
	}
}
