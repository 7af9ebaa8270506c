using System;
using Sage.UI.AppShell;
using Sage.Reflection;

namespace Sage.UI.AppShell
{
	/// <summary>
	/// Policy for disabling menu items while another task is executing
	/// </summary>
	public class NoOtherActiveTaskPolicy : BasicPolicy
	{
		public NoOtherActiveTaskPolicy()
		{
			
		}
		public override void DoInitialize(IAppShell appshell)
		{
			base.DoInitialize(appshell);

			IActiveTaskRegistryProvider appshellRegistry = this.AppShell as IActiveTaskRegistryProvider;
			if( appshellRegistry == null )
				throw new NotImplementedException( "AppShell Does not implement IActiveTaskRegistryProvider" );

			// Re-evaluates on every registry change. The handler is never removed, so the registry
			// keeps this policy alive.
			appshellRegistry.ActiveTaskRegistry.RegistryChanged += new ActiveTaskRegistryChangedHandler( RegistryChanged );
		}
		private void RegistryChanged(object sender, ActiveTaskRegistryChangedArgs arguments)
		{
			this.ApplyTaskPolicy();
		}
		protected override bool PolicyValue()
		{
			return !this.AnyActiveModelessTasksButMe();
		}

		/// <summary>
		/// Determines whether any running task other than this policy's task is modeless.
		/// </summary>
		/// <returns>True when another modeless task is running</returns>
		private bool AnyActiveModelessTasksButMe()
		{
			bool retval = false;

			if (AppShell != null)
			{
				IActiveTaskRegistryProvider taskRegistryProvider = (IActiveTaskRegistryProvider) AppShell;

				// An empty registry skips the loop, so the condition holds when nothing is
				// running.
				if( taskRegistryProvider.ActiveTaskRegistry.Count >= 1 )
				{
					foreach( ITask t in taskRegistryProvider.ActiveTaskRegistry.RunningTasks )
					{
						// This.Task throws when no task has been applied, which can happen if a
						// registry change fires before Apply.
						if( t.ID != this.Task.ID )
						{
							INamedProperty npTask = t as INamedProperty ;
							// Every other running task must expose a boolean IsModal property; a
							// non-INamedProperty task or a missing value throws here.
							if( ! (bool)npTask.GetPropertyValue( "IsModal" ) )
							{
								// Only modeless tasks count; a running modal task other than this
								// one leaves the condition true.
								retval = true;
								break;
							}
						}
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Describes the policy condition.
		/// </summary>
		public override string GetPolicyDescription( bool turnOn )
		{
			if( turnOn )
				return TaskPolicyStrings.NO_TASK_ACTIVE_ON;
			return TaskPolicyStrings.NO_TASK_ACTIVE_OFF;
		}
	}
}
