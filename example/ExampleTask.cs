using System;
using System.Collections;
using System.Collections.Specialized;
using Sage.Reflection;
using Sage.UI.AppShell;

namespace Example
{
	/// <summary>
	/// A task of the example shell. It keeps the state and reason that each policy set; the task
	/// is visible, or enabled, while every policy that set that state says so.
	/// </summary>
	public class ExampleTask : ITask, ITaskStateManager, INamedProperty
	{
		private string m_ID;
		private Hashtable m_Properties = new Hashtable();
		private ListDictionary m_Visible = new ListDictionary();
		private ListDictionary m_Enabled = new ListDictionary();
		private ListDictionary m_Reasons = new ListDictionary();

		public ExampleTask( string id, bool isModal )
		{
			m_ID = id;
			m_Properties["IsModal"] = isModal;
		}

		public string ID
		{
			get { return m_ID; }
		}

		public bool Visible
		{
			get { return AllTrue( m_Visible ); }
		}

		public bool Enabled
		{
			get { return AllTrue( m_Enabled ); }
		}

		public ICollection Reasons
		{
			get { return m_Reasons.Values; }
		}

		public void SetEnabled( object source, bool enabled, string reason )
		{
			m_Enabled[source] = enabled;
			m_Reasons[source] = reason;
		}

		public void SetVisible( object source, bool visible, string reason )
		{
			m_Visible[source] = visible;
			m_Reasons[source] = reason;
		}

		public bool HasProperty( string name )
		{
			return m_Properties.Contains( name );
		}

		public object GetPropertyValue( string name )
		{
			return m_Properties[name];
		}

		public void SetPropertyValue( string name, object value )
		{
			m_Properties[name] = value;
		}

		private static bool AllTrue( ListDictionary states )
		{
			foreach( bool state in states.Values )
			{
				if( ! state )
					return false;
			}
			return true;
		}
	}
}
