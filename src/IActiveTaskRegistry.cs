using System;
using System.Collections;

namespace Sage.UI.AppShell
{
	/// <summary>
	/// The running tasks of an app shell.
	/// </summary>
	public interface IActiveTaskRegistry
	{
		int Count { get; }
		/// <summary>
		/// The running tasks, each an ITask.
		/// </summary>
		ICollection RunningTasks { get; }
		event ActiveTaskRegistryChangedHandler RegistryChanged;
	}

	/// <summary>
	/// Raised when the running tasks change.
	/// </summary>
	public delegate void ActiveTaskRegistryChangedHandler( object sender, ActiveTaskRegistryChangedArgs arguments );

	/// <summary>
	/// The arguments of a registry change.
	/// </summary>
	public class ActiveTaskRegistryChangedArgs : EventArgs
	{
	}
}
