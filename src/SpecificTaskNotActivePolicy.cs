/*
 * Condition holds while no running task's ID matches the OtherTask attribute read from the
 * SpecificTaskInfo element. During initialization the policy subscribes to the app shell's active
 * task registry, so every registry change re-evaluates and reapplies the policy to the task bound
 * by Apply. The app shell must implement IActiveTaskRegistryProvider, or initialization and
 * evaluation throw.
 */
using System;
using Sage.Xml;
using Sage.UI.AppShell;
using Sage.Reflection;

namespace Sage.UI.AppShell
{
	/// <summary>
	/// A policy whose condition holds when a specific other task is not running.
	/// </summary>
	public class SpecificTaskNotActivePolicy : BasicPolicyWithInfo
	{
		protected static string SPECIFIC_TASK_INFO = "SpecificTaskInfo";
		protected static string OTHER_TASK_ATTRIB = "OtherTask";
		protected static string TIMBERLINETASKID_PROPERTY_NAME = "TimberlineTaskID" ;

		/// <summary>
		/// Position of the OtherTask attribute in AttributeList, set once by the constructor.
		/// </summary>
		int m_otherTaskIdx = -1;
		
		public SpecificTaskNotActivePolicy() : base (SPECIFIC_TASK_INFO)
		{
			// add our Optional Attribute to this definition - other task attribute
			m_otherTaskIdx = this.AttributeList.Add( new OptionalPolicyAttribute( OTHER_TASK_ATTRIB ) );
		}

		public override void DoInitialize(IAppShell appshell)
		{
			base.DoInitialize(appshell);

			IActiveTaskRegistryProvider appshellRegistry = this.AppShell as IActiveTaskRegistryProvider;
			if( appshellRegistry == null )
				throw new NotImplementedException( "AppShell Does not implement IActiveTaskRegistryProvider" );

			// Initialize runs DoInitialize only once per policy, so this handler is added once.
			appshellRegistry.ActiveTaskRegistry.RegistryChanged += new ActiveTaskRegistryChangedHandler( RegistryChanged );
		}
		private void RegistryChanged(object sender, ActiveTaskRegistryChangedArgs arguments)
		{
			// Uses the state manager set by the last Apply; before any Apply the state modifier
			// has none and throws.
			this.ApplyTaskPolicy();
		}
		protected override bool PolicyValue()
		{
			// The OtherTask value loaded from xml, or the attribute's default when it was absent.
			string otherTaskID = ((PolicyAttributeBase)AttributeList[m_otherTaskIdx]).Value;
			IActiveTaskRegistryProvider appshellRegistry = this.AppShell as IActiveTaskRegistryProvider;
			if( appshellRegistry == null )
				throw new NotImplementedException( "AppShell Does not implement IActiveTaskRegistryProvider" );
			
			bool foundIt = false;
			foreach(ITask t in appshellRegistry.ActiveTaskRegistry.RunningTasks)
			{
				// For example, with running tasks A and B and OtherTask B, the match sets foundIt,
				// PolicyValue returns false, and with the default Show action the task is hidden.
				if( t.ID.CompareTo( otherTaskID ) == 0 )
				{
					foundIt = true;
					break;
				}
			}
			return !foundIt;
		}
		
		/// <summary>
		/// Describes the policy condition.
		/// </summary>
		public override string GetPolicyDescription( bool turnOn )
		{
			// turnOn is the PolicyValue result that ApplyTaskPolicy passes in.
			if( turnOn )
				return TaskPolicyStrings.SPECIFIC_TASK_ACTIVE_ON;
			return TaskPolicyStrings.SPECIFIC_TASK_ACTIVE_OFF;
		}
	}
}
