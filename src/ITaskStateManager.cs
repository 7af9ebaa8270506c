namespace Sage.UI.AppShell
{
	/// <summary>
	/// A task whose visible and enabled states can be set by its policies.
	/// </summary>
	public interface ITaskStateManager
	{
		void SetEnabled( object source, bool enabled, string reason );
		void SetVisible( object source, bool visible, string reason );
	}
}
