namespace Sage.UI.AppShell
{
	/// <summary>
	/// Data kept by the app shell under string keys.
	/// </summary>
	public interface IDataStore
	{
		object GetData( string key );
		bool Contains( string key );
	}
}
