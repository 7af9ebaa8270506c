namespace Sage.UI.AppShell
{
	/// <summary>
	/// An element of a task definition that can write itself as xml.
	/// </summary>
	public interface ITaskElement
	{
		string Xml { get; }
	}
}
