namespace Sage.UI.AppShell
{
	/// <summary>
	/// An app shell that keeps a registry of its running tasks.
	/// </summary>
	public interface IActiveTaskRegistryProvider
	{
		IActiveTaskRegistry ActiveTaskRegistry { get; }
	}
}
