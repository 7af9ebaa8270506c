using System;
using System.Collections;
using Sage.Messaging;
using Sage.UI.AppShell;

namespace Example
{
	/// <summary>
	/// The example's application shell: its global data, its running tasks and its message
	/// dispatchers.
	/// </summary>
	public class ExampleShell : IAppShell, IActiveTaskRegistryProvider, IMessageTargetDispatchers
	{
		private string m_ID;
		private ExampleDataStore m_DataStore = new ExampleDataStore();
		private ExampleTaskRegistry m_Registry = new ExampleTaskRegistry();
		private Hashtable m_Dispatchers = new Hashtable();

		public ExampleShell( string id )
		{
			m_ID = id;
			m_Dispatchers["BROADCAST"] = new ExampleDispatcher();
			m_Dispatchers["LOCAL"] = new ExampleDispatcher();
		}

		public string ID
		{
			get { return m_ID; }
		}

		public IDataStore GlobalDataStore
		{
			get { return m_DataStore; }
		}

		public IActiveTaskRegistry ActiveTaskRegistry
		{
			get { return m_Registry; }
		}

		public IMessageTargetDispatcher this[string name]
		{
			get { return (IMessageTargetDispatcher)m_Dispatchers[name]; }
		}
	}

	/// <summary>
	/// The shell's global data, by key.
	/// </summary>
	public class ExampleDataStore : IDataStore
	{
		private Hashtable m_Data = new Hashtable();

		public object GetData( string key )
		{
			return m_Data[key];
		}

		public bool Contains( string key )
		{
			return m_Data.Contains( key );
		}

		public void SetData( string key, object value )
		{
			m_Data[key] = value;
		}
	}

	/// <summary>
	/// The shell's running tasks; starting a task adds it and raises RegistryChanged.
	/// </summary>
	public class ExampleTaskRegistry : IActiveTaskRegistry
	{
		private ArrayList m_Running = new ArrayList();

		public event ActiveTaskRegistryChangedHandler RegistryChanged;

		public int Count
		{
			get { return m_Running.Count; }
		}

		public ICollection RunningTasks
		{
			get { return m_Running; }
		}

		public void Start( ITask task )
		{
			m_Running.Add( task );
			if( RegistryChanged != null )
				RegistryChanged( this, new ActiveTaskRegistryChangedArgs() );
		}
	}

	/// <summary>
	/// A message dispatcher of the shell; the example sends no messages.
	/// </summary>
	public class ExampleDispatcher : IMessageTargetDispatcher
	{
	}
}
