/*
 * Tests the policy classes against the example shell, task and host. Most tests set a policy's
 * Action, initialize it from info xml, apply it to an ExampleTask, and then assert the task's
 * Visible and Enabled states, its reasons or the policy's Xml. Policies that watch running tasks
 * are re-checked when the private Start helper adds a task to the shell's registry. xUnit builds a
 * new PolicyTests, and so a new shell, for each test. PathRegistrar names are static and stay
 * registered across tests.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Xml;
using Example;
using Sage.Configuration;
using Sage.UI.AppShell;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A custom policy that records what it gets from BasePolicy when applied.
	/// </summary>
	public class ProbePolicy : BasicPolicy
	{
		/// <summary>
		/// Filled by PolicyValue in a fixed order, which Job8 compares element by element.
		/// </summary>
		public ArrayList Seen = new ArrayList();

		protected override bool PolicyValue()
		{
			// Job8 stores "Ann" under "A1User" and expects it back here, so the shell's ID "A1" is
			// put in front of the key "User" when it is read.
			SetTaskPropertyValue( "Owner", AppShellData( "User" ) );
			Seen.AddRange( new object[] { Task.ID, TaskHasProperty( "Owner" ), TaskPropertyValue( "Owner" ),
				TaskPropertyObject( "IsModal" ), AppShellContainsData( "User" ), AppShellContainsData( "A1User" ),
				AnyActiveTasks(), GlobalMessageDispatcher, LocalMessageDispatcher } );
			return true;
		}
		public override string GetPolicyDescription( bool turnOn )
		{
			return "- probe";
		}
		/// <summary>
		/// Job1 and Job8 expect this override to make the Xml begin with CanExecutePolicy instead
		/// of Policy.
		/// </summary>
		protected override string PolicyElementName
		{
			get { return CanExecutePolicyElementName; }
		}
		/// <summary>
		/// Exposes the protected Task, which Job8 expects to throw ArgumentNullException before
		/// Apply has run.
		/// </summary>
		public ITask AppliedTask
		{
			get { return Task; }
		}
	}

	/// <summary>
	/// A shell without an active task registry, and a task that is no state manager.
	/// </summary>
	public class BareShell : IAppShell, ITask
	{
		/// <summary>
		/// Is neither an ITaskStateManager, an IActiveTaskRegistryProvider nor an
		/// IMessageTargetDispatchers, so it can test policies that need those interfaces.
		/// </summary>
		public string ID { get { return "Bare"; } }
		public IDataStore GlobalDataStore { get { return null; } }
	}

	public class PolicyTests
	{
		/// <summary>
		/// The ID "A1" is the key prefix that Job8 relies on.
		/// </summary>
		private ExampleShell m_Shell = new ExampleShell( "A1" );

		/// <summary>
		/// Deletes any folder left by an earlier run, so each test starts with an empty folder.
		/// </summary>
		private string TempFolder( string name )
		{
			string folder = Path.Combine( Path.GetTempPath(), "policytests-" + name );
			if( Directory.Exists( folder ) )
				Directory.Delete( folder, true );
			Directory.CreateDirectory( folder );
			return folder;
		}

		/// <summary>
		/// Runs the same steps as Program.LoadTasks, in the same order: Action, then info, then
		/// Apply. It returns the policy so that a test can apply it again.
		/// </summary>
		private BasePolicy Applied( BasePolicy policy, string action, string info, ExampleTask task )
		{
			policy.Action = action;
			policy.InitializeFromXml( m_Shell, info );
			policy.Apply( task );
			return policy;
		}

		private static string Reasons( ExampleTask task )
		{
			return string.Join( "|", (string[])new ArrayList( task.Reasons ).ToArray( typeof( string ) ) );
		}

		/// <summary>
		/// IActiveTaskRegistry has no Start, so the cast is needed; the RegistryChanged event this
		/// raises is what makes watching policies re-evaluate.
		/// </summary>
		private void Start( ExampleTask task )
		{
			((ExampleTaskRegistry)m_Shell.ActiveTaskRegistry).Start( task );
		}

		/// <summary>
		/// The Action attribute appears only once an action is set, except on FileExistsPolicy,
		/// whose Xml shows Show without one. An empty OtherTask is left out of the info.
		/// </summary>
		[Fact]
		public void Job1_XmlWritesPolicyElementActionAndInfo()
		{
			AlwaysFalsePolicy basic = new AlwaysFalsePolicy();
			string element = "<Policy ActivationType=\"Local\" Assembly=\"AppShell\" Type=\"Sage.UI.AppShell.AlwaysFalsePolicy\"";
			Assert.Equal( element + " />", basic.Xml );
			basic.Action = BasePolicy.DO_HIDE;
			basic.Initialize( m_Shell );
			Assert.Equal( element + " Action=\"Hide\" />", basic.Xml );

			FileExistsPolicy file = new FileExistsPolicy();
			file.InitializeFromXml( m_Shell, "<FileExistsInfo FileSpec=\"[Data]/a.txt\" />" );
			Assert.EndsWith( "Action=\"Show\"><PolicyInfo><FileExistsInfo FileSpec=\"[Data]/a.txt\" /></PolicyInfo></Policy>", file.Xml );
			SpecificTaskNotActivePolicy specific = new SpecificTaskNotActivePolicy();
			specific.InitializeFromXml( m_Shell, "<SpecificTaskInfo OtherTask=\"\" />" );
			Assert.EndsWith( "<PolicyInfo><SpecificTaskInfo /></PolicyInfo></Policy>", specific.Xml );
		}

		/// <summary>
		/// Loads a copy of this assembly from a registered folder, so the CodeBase is written by
		/// its registered name "[Policies]" and not as a full path.
		/// </summary>
		[Fact]
		public void Job1_PolicyInAnotherFolderWritesCodeBase()
		{
			string folder = TempFolder( "codebase" );
			string copy = Path.Combine( folder, "Tests.dll" );
			File.Copy( typeof( ProbePolicy ).Assembly.Location, copy );
			PathRegistrar.Register( "Policies", folder );
			Assembly assembly = new AssemblyLoadContext( null ).LoadFromAssemblyPath( copy );
			BasePolicy policy = (BasePolicy)Activator.CreateInstance( assembly.GetType( "Tests.ProbePolicy" ) );
			Assert.Equal( "<CanExecutePolicy ActivationType=\"Local\" Assembly=\"Tests\" Type=\"Tests.ProbePolicy\" CodeBase=\"[Policies]\" />", policy.Xml );
		}

		/// <summary>
		/// A second InitializeFromXml keeps the first info, and the info element may sit deeper in
		/// the xml. Error messages name the missing element or attribute. An absent optional
		/// attribute takes its default.
		/// </summary>
		[Fact]
		public void Job2_LoadingFromXmlAndItsErrors()
		{
			FileExistsPolicy file = new FileExistsPolicy();
			file.InitializeFromXml( m_Shell, "<Tasks><Task><FileExistsInfo FileSpec=\"first\" /></Task></Tasks>" );
			file.InitializeFromXml( m_Shell, "<FileExistsInfo FileSpec=\"second\" />" );
			Assert.Contains( "FileSpec=\"first\"", file.Xml );

			Assert.Throws<ArgumentException>( delegate { new AlwaysFalsePolicy().InitializeFromXml( m_Shell, "<Info />" ); } );
			ArgumentException missing = Assert.Throws<ArgumentException>( delegate { new FileExistsPolicy().InitializeFromXml( m_Shell, "<Other />" ); } );
			Assert.Contains( "FileExistsInfo", missing.Message );
			ArgumentException required = Assert.Throws<ArgumentException>( delegate { new FileExistsPolicy().InitializeFromXml( m_Shell, "<FileExistsInfo />" ); } );
			Assert.Contains( "FileSpec", required.Message );
			Assert.Contains( "FileExistsInfo", required.Message );

			XmlDocument doc = new XmlDocument();
			doc.LoadXml( "<Info />" );
			OptionalPolicyAttribute optional = new OptionalPolicyAttribute( "Mode", "Auto" );
			optional.LoadFromXML( doc.DocumentElement );
			Assert.Equal( "Auto", optional.Value );
		}

		/// <summary>
		/// AlwaysFalsePolicy's value is false, so each action sets the opposite state. Show hides
		/// the task, and Disable leaves it enabled. A state that no policy set stays true, because
		/// AllTrue returns true for an empty set.
		/// </summary>
		[Fact]
		public void Job3And4_ActionsSetTheTaskStateWithTheReason()
		{
			ExampleTask shown = new ExampleTask( "Shown", false );
			Applied( new AlwaysFalsePolicy(), BasePolicy.DO_SHOW, "", shown );
			ExampleTask hidden = new ExampleTask( "Hidden", false );
			Applied( new AlwaysFalsePolicy(), BasePolicy.DO_HIDE, "", hidden );
			ExampleTask enabled = new ExampleTask( "Enabled", false );
			Applied( new AlwaysFalsePolicy(), BasePolicy.DO_ENABLE, "", enabled );
			ExampleTask disabled = new ExampleTask( "Disabled", false );
			Applied( new AlwaysFalsePolicy(), BasePolicy.DO_DISABLE, "", disabled );
			Assert.False( shown.Visible );
			Assert.True( hidden.Visible );
			Assert.False( enabled.Enabled );
			Assert.True( disabled.Enabled );
			Assert.True( shown.Enabled && disabled.Visible );
			Assert.Equal( "- This task is never available", Reasons( hidden ) );
		}

		/// <summary>
		/// An unknown action is refused when it is set. With Custom, an ExampleTask throws, while a
		/// BareShell, which has no state manager, is left alone.
		/// </summary>
		[Fact]
		public void Job3_UnknownActionRefusedCustomUndefinedAndPlainTaskLeftAlone()
		{
			Assert.Throws<ArgumentException>( delegate { new AlwaysFalsePolicy().Action = "Open"; } );
			AlwaysFalsePolicy custom = new AlwaysFalsePolicy();
			custom.Action = BasePolicy.DO_CUSTOM;
			custom.Initialize( m_Shell );
			Exception e = Assert.Throws<Exception>( delegate { custom.Apply( new ExampleTask( "T", false ) ); } );
			Assert.Equal( "Task policy type undefined.", e.Message );
			custom.Apply( new BareShell() );
		}

		/// <summary>
		/// "[Files]/a.txt" resolves to the folder followed by "/a.txt", and each Apply looks at the
		/// disk again. A FileSpec that names a folder gives ValueForFolder true.
		/// </summary>
		[Fact]
		public void Job5_FileExistsFollowsTheFileSystem()
		{
			string folder = TempFolder( "files" );
			PathRegistrar.Register( "Files", folder );
			ExampleTask task = new ExampleTask( "T", false );
			BasePolicy policy = Applied( new FileExistsPolicy(), BasePolicy.DO_SHOW, "<FileExistsInfo FileSpec=\"[Files]/a.txt\" />", task );
			Assert.False( task.Visible );
			Assert.Contains( "- " + folder + "/a.txt does not exist", Reasons( task ) );
			File.WriteAllText( Path.Combine( folder, "a.txt" ), "" );
			policy.Apply( task );
			Assert.True( task.Visible );
			Assert.Contains( "- " + folder + "/a.txt exists", Reasons( task ) );

			FileExistsPolicy folderPolicy = new FileExistsPolicy();
			folderPolicy.InitializeFromXml( m_Shell, "<FileExistsInfo FileSpec=\"[Files]\" />" );
			Assert.True( folderPolicy.ValueForFolder );
		}

		/// <summary>
		/// The task's own start and a modal task leave it enabled, and only the third task disables
		/// it. A shell without a registry throws NotImplementedException.
		/// </summary>
		[Fact]
		public void Job6_NoOtherActiveTaskIgnoresOwnAndModalTasks()
		{
			ExampleTask mine = new ExampleTask( "Mine", false );
			Applied( new NoOtherActiveTaskPolicy(), BasePolicy.DO_ENABLE, "", mine );
			Start( mine );
			Start( new ExampleTask( "Modal", true ) );
			Assert.True( mine.Enabled );
			Start( new ExampleTask( "Other", false ) );
			Assert.False( mine.Enabled );
			Assert.Contains( "- Another task is active", Reasons( mine ) );
			Assert.Throws<NotImplementedException>( delegate { new NoOtherActiveTaskPolicy().Initialize( new BareShell() ); } );
		}

		/// <summary>
		/// Only the task with the ID Payroll counts, even though it is modal.
		/// </summary>
		[Fact]
		public void Job7_SpecificTaskNotActiveWatchesTheNamedTask()
		{
			ExampleTask mine = new ExampleTask( "Mine", false );
			Applied( new SpecificTaskNotActivePolicy(), BasePolicy.DO_ENABLE, "<SpecificTaskInfo OtherTask=\"Payroll\" />", mine );
			Start( new ExampleTask( "Other", false ) );
			Assert.True( mine.Enabled );
			Start( new ExampleTask( "Payroll", true ) );
			Assert.False( mine.Enabled );
			Assert.Contains( "- A conflicting task is active", Reasons( mine ) );
			Assert.Throws<NotImplementedException>( delegate { new SpecificTaskNotActivePolicy().InitializeFromXml( new BareShell(), "<SpecificTaskInfo />" ); } );
		}

		/// <summary>
		/// AnyActiveTasks is true because "Other" was started before Apply. The dispatchers are the
		/// shell's BROADCAST and LOCAL entries.
		/// </summary>
		[Fact]
		public void Job8_CustomPolicyGetsTaskPropertiesShellDataAndDispatchers()
		{
			ProbePolicy policy = new ProbePolicy();
			Assert.Throws<ArgumentNullException>( delegate { ITask none = policy.AppliedTask; } );
			((ExampleDataStore)m_Shell.GlobalDataStore).SetData( "A1User", "Ann" );
			Start( new ExampleTask( "Other", false ) );
			ExampleTask task = new ExampleTask( "T", true );
			Applied( policy, BasePolicy.DO_ENABLE, "", task );
			Assert.Equal( new object[] { "T", true, "Ann", true, true, false, true, m_Shell["BROADCAST"], m_Shell["LOCAL"] }, policy.Seen.ToArray() );
			Assert.Same( task, policy.AppliedTask );
			Assert.NotSame( m_Shell["BROADCAST"], m_Shell["LOCAL"] );
			Assert.StartsWith( "<CanExecutePolicy ", policy.Xml );
		}

		/// <summary>
		/// With nothing running, B's Disable policy disables B. Once A starts, "Another task is
		/// active" enables it. A has no policies, so it prints no reasons.
		/// </summary>
		[Fact]
		public void Job9_TheStartPrintsStatesBeforeAndAfterEachStart()
		{
			string file = Path.Combine( TempFolder( "start" ), "tasks.xml" );
			File.WriteAllText( file, "<Tasks><Task ID=\"A\" /><Task ID=\"B\"><Policy Assembly=\"AppShell\" Type=\"Sage.UI.AppShell.NoOtherActiveTaskPolicy\" Action=\"Disable\" /></Task></Tasks>" );
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut( output );
			int code = Program.Main( new string[] { file, "A" } );
			Console.SetOut( console );
			Assert.Equal( 0, code );
			string nl = Environment.NewLine;
			Assert.Equal( "A: visible, enabled" + nl + "B: visible, disabled" + nl + "\t- No other task is active" + nl + "Starting A" + nl
				+ "A: visible, enabled" + nl + "B: visible, enabled" + nl + "\t- Another task is active" + nl, output.ToString() );
		}
	}
}
