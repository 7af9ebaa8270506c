using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;
using Sage.Configuration;
using Sage.UI.AppShell;

namespace Example
{
	/// <summary>
	/// The example host: loads a tasks file, applies each task's policies and prints the tasks'
	/// states, then starts the tasks named on the command line one by one.
	/// </summary>
	public class Program
	{
		public static int Main( string[] args )
		{
			if( args.Length < 1 )
			{
				Console.WriteLine( "Usage: Example <tasks file> [task ID ...]" );
				return 1;
			}
			try
			{
				string file = Path.GetFullPath( args[0] );
				PathRegistrar.Register( "Data", Path.GetDirectoryName( file ) );
				ExampleShell shell = new ExampleShell( "Example" );
				Hashtable tasks = new Hashtable();
				ArrayList order = LoadTasks( shell, file, tasks );
				PrintStates( order );
				for( int i = 1; i < args.Length; i++ )
				{
					ExampleTask task = (ExampleTask)tasks[args[i]];
					if( task == null )
						throw new ArgumentException( "No task " + args[i] + " in " + args[0] + "." );
					Console.WriteLine( "Starting " + task.ID );
					((ExampleTaskRegistry)shell.ActiveTaskRegistry).Start( task );
					PrintStates( order );
				}
			}
			catch( Exception e )
			{
				Console.WriteLine( "Error: " + e.Message );
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Reads each Task element of the file, creates its policies and applies them to it.
		/// </summary>
		public static ArrayList LoadTasks( IAppShell shell, string file, Hashtable tasks )
		{
			ArrayList order = new ArrayList();
			XmlDocument doc = new XmlDocument();
			doc.Load( file );
			foreach( XmlElement taskNode in doc.SelectNodes( "//Task" ) )
			{
				ExampleTask task = new ExampleTask( taskNode.GetAttribute( "ID" ), taskNode.GetAttribute( "IsModal" ) == "true" );
				foreach( XmlElement policyNode in taskNode.SelectNodes( BaseTask.POLICY_ELEMENT ) )
				{
					BasePolicy policy = CreatePolicy( policyNode );
					if( policyNode.HasAttribute( BaseTask.ACTION_ATTRIBUTE ) )
						policy.Action = policyNode.GetAttribute( BaseTask.ACTION_ATTRIBUTE );
					XmlNode info = policyNode.SelectSingleNode( BaseTask.POLICY_INFO_ELEMENT );
					policy.InitializeFromXml( shell, info == null ? string.Empty : info.InnerXml );
					policy.Apply( task );
				}
				tasks[task.ID] = task;
				order.Add( task );
			}
			return order;
		}

		/// <summary>
		/// Creates the policy class that a Policy element names, from the folder of its CodeBase
		/// when it has one.
		/// </summary>
		private static BasePolicy CreatePolicy( XmlElement policyNode )
		{
			string assemblyName = policyNode.GetAttribute( BaseTask.ASSEMBLY_ATTRIBUTE );
			Assembly assembly;
			if( policyNode.HasAttribute( BaseTask.CODEBASE_ATTRIBUTE ) )
			{
				string folder = PathRegistrar.ResolveUrl( policyNode.GetAttribute( BaseTask.CODEBASE_ATTRIBUTE ) );
				assembly = Assembly.LoadFrom( Path.Combine( folder, assemblyName + ".dll" ) );
			}
			else
				assembly = Assembly.Load( assemblyName );
			Type type = assembly.GetType( policyNode.GetAttribute( BaseTask.TYPE_ATTRIBUTE ), true );
			return (BasePolicy)Activator.CreateInstance( type );
		}

		private static void PrintStates( ArrayList tasks )
		{
			foreach( ExampleTask task in tasks )
			{
				Console.WriteLine( "{0}: {1}, {2}", task.ID, task.Visible ? "visible" : "hidden",
					task.Enabled ? "enabled" : "disabled" );
				foreach( string reason in task.Reasons )
					Console.WriteLine( "\t" + reason );
			}
		}
	}
}
