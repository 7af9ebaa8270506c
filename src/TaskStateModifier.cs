/*
 * Turns a policy's true or false result into a change of a task's state. Each BasePolicy holds one
 * modifier, chosen by its Action, sets StateManager to the task in DoApply, and then calls
 * ApplyTaskPolicy. The enabled and visible kinds can invert the result, then call SetEnabled or
 * SetVisible on the state manager, passing themselves and the reason. The undefined kind throws on
 * every call.
 */
using System;
using Sage.Reflection;

namespace Sage.UI.AppShell
{
	/// <summary>
	/// Applies the result of a task policy to a task's state manager.
	/// </summary>
	internal abstract class TaskStateModifier
	{
		//*****************************************************
		// protected and public
		//*****************************************************
		
		public ITaskStateManager StateManager {
            get { return m_myTaskStateManager; } 
            set { m_myTaskStateManager = value; }
        }
		public abstract void ApplyTaskPolicy( bool turnOn, string reason );

        /// <summary>
        /// Stays null until a policy's DoApply assigns the task; both concrete modifiers throw
        /// while it is still null.
        /// </summary>
        private ITaskStateManager m_myTaskStateManager = null;
    }
	
	internal class UndefinedStateModifier : TaskStateModifier
	{
        public UndefinedStateModifier() { }

		public override void ApplyTaskPolicy( bool turnOn, string reason )
		{
			// Reached by policies whose Action is Custom, so such a policy throws when applied.
			throw new Exception( "Task policy type undefined." );
		}
	}

	internal class EnabledStateModifier : TaskStateModifier
	{
		public enum Action { Enable = 0, Disable = 1 };
		
		private Action m_Action = Action.Enable;

		public EnabledStateModifier() { }
		public EnabledStateModifier( Action action )
		{
			m_Action = action;
		}

		//*****************************************************
		// Inheritant FROM TaskStateModifier
		//*****************************************************
		public override void ApplyTaskPolicy( bool turnOn, string reason )
		{
			// For example, with Disable and a policy result of true, the task is disabled with
			// SetEnabled false.
			if( m_Action == Action.Disable )
				turnOn = ! turnOn;

            if (StateManager != null)
            {
                StateManager.SetEnabled(this, turnOn, reason);
            }
            else
            {
                throw new NullReferenceException("State manager not set.");
			}
		}
	}
	
	internal class VisibleStateModifier : TaskStateModifier
	{
		public enum Action { Show = 0, Hide = 1 };
		
		/// <summary>
		/// Show is the default, and BasePolicy's constructor uses it, so a policy with no Action
		/// set shows the task when its condition holds.
		/// </summary>
		private Action m_Action = Action.Show;

		public VisibleStateModifier() { }
		public VisibleStateModifier( Action action )
		{
			m_Action = action;
		}
		
		//*****************************************************
		// Inheritant FROM TaskStateModifier
		//*****************************************************
		public override void ApplyTaskPolicy( bool turnOn, string reason )
		{
			// With Hide, a condition that does not hold makes the task visible.
			if( m_Action == Action.Hide )
				turnOn = ! turnOn;

            if (StateManager != null)
            {
                StateManager.SetVisible(this, turnOn, reason);
            }
            else
            {
                throw new NullReferenceException("State manager not set.");
            }
        }
	}
}
