namespace Sage.UI.AppShell
{
	/// <summary>
	/// A policy that can also be evaluated for a folder of tasks.
	/// </summary>
	public interface ITaskFolderPolicy
	{
		bool ValueForFolder { get; }
	}
}
