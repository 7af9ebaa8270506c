using System; 
using System.IO; 
using System.Xml; 
using System.Reflection;
using Sage.Configuration;
using Sage.Activation;
using Sage.Messaging;
using Sage.Xml;
using Sage.Diagnostics;
using Sage.Reflection;

namespace Sage.UI.AppShell
{
	/// <summary>
	/// This is the base class for all task policies
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class serves two roles - 
	/// 1. The Task Policy Definition role - Deriviatives of this class build an 
	///    xml field describing the requirement.
	/// 2. The Task Policy Application Role - Deriviatives of this class, when called
	///    with ApplyTaskPolicy() tell a task instance what policy requirement is necessary
	///    for it to be enabled.
	/// </para>
	/// <para>
	/// The most common things a task policy implementation will do, are 1) fully override
	/// the <c>DoGenerateXml</c> for producing the xml to define a policy only with arguments
	/// specific to that policy, and 2) override <c>PolicyValue</c> to evaluate whether a policy
	/// is in effect given a task object. The default implementation of <c>ApplyTaskPolicy</c>
	/// works well found in most situations, but when it does not, override this method to 
	/// provide the behavior your custom task policy requires. Also, if your policy
	/// requires a more complex implementation of <c>DoInitializeFromXml</c>, override this
	/// method as necessary.
	/// </para>
	/// <para>
	/// This base implementation of <c>BasePolicy</c> provides 4 generic policy values, 
	/// <c>Show</c>, <c>Hide</c>, <c>Enable</c> and <c>Disable</c>, that can be directly
	/// set and consumed.
	/// </para>
	/// </remarks>
	public abstract class BasePolicy : ITaskPolicy, ITaskElement
	{
		//*********************************************************************
		//* Constants                                                         *
		//*********************************************************************
		public const string DO_HIDE = "Hide"; 
		public const string DO_SHOW = "Show"; 
		public const string DO_ENABLE = "Enable"; 
		public const string DO_DISABLE = "Disable"; 
		public const string DO_CUSTOM = "Custom"; 
		/// <summary>
		/// The valid action names, joined by "|"; the Action setter accepts whole names only.
		/// </summary>
		private static readonly string m_ValidActions = DO_SHOW + "|" +
			DO_HIDE + "|" + DO_ENABLE + "|" + DO_DISABLE + "|" + DO_CUSTOM;
		
		/// <summary>
		/// This function must be implemented by all inheriting classes, to 
		/// reset any internal information from an appshell and from the raw xml
		/// that may have been used to build this policy.
		/// </summary>
		/// <param name="appshell">The current app shell evaluating this policy</param>
		/// <param name="xmlInfo">The raw xml supplied to this policy's <c>DoInitializeFromXml</c>
		/// function that needs parsing</param>
		public abstract void DoInitializeFromXml(IAppShell appshell, string xmlInfo);
		/// <summary>
		/// This function must be implemented by all inheriting classes, to 
		/// evaluate policy argument values and build the xml representation of 
		/// this policy that can be parsed back in to a new policy object.
		/// </summary>
		/// <returns>The raw xml that represents this policy</returns>
		protected abstract string DoGenerateXml();

		/// <summary>
		/// This function must be implemented by all inheriting classes, to describe
		/// the policy value given the owning task.
		/// </summary>
		/// <returns>A textual description of the policy condition</returns>
		public abstract string GetPolicyDescription( bool turnOn );

		/// <summary>
		/// This function must be implemented by all inheriting classes, to evaluate
		/// whether the policy condition currently holds.
		/// </summary>
		/// <returns>True when the policy condition holds</returns>
		protected abstract bool PolicyValue();

		//*********************************************************************
		//* Construction                                                      *
		//*********************************************************************
		/// <summary>
		/// Policy base class constructor
		/// </summary>
		public BasePolicy()
		{	
			// A new policy starts as Show, matching the default m_Action, so a policy whose Action
			// is never set still shows the task when its condition holds.
			StateModifier = new VisibleStateModifier();
		}
		//*********************************************************************
		//* ITaskPolicy Implementation                                        *
		//*********************************************************************
		#region ITaskPolicy Members
		
		/// <summary>
		/// Initialize the policy with the app shell evaluating it
		/// </summary>
		/// <param name="appshell">The current app shell evaluating this policy</param>
		/// <remarks>
		/// This will only be called once, but must not be called until all properties are set on the task policy.
		/// </remarks>
		public void Initialize( IAppShell appshell )
		{
			// Only the first of Initialize or InitializeFromXml does any work; later calls of
			// either are ignored, so properties set afterwards are not picked up by DoInitialize.
			if( ! m_alreadyInitialized )
			{
				DoInitialize( appshell );
				m_alreadyInitialized = true;
			}
		}
		public void InitializeFromXml( IAppShell appshell, string xmlInfo )
		{
			// Derived DoInitializeFromXml calls Initialize first, which sets m_alreadyInitialized,
			// and this line sets it again afterwards.
			if( ! m_alreadyInitialized )
			{
				DoInitializeFromXml( appshell, xmlInfo );
				m_alreadyInitialized = true;
			}
		}
		/// <summary>
		/// Generate xml representation of BasePolicy
		/// </summary>
		public string Xml
		{
			get
			{
				return DoGenerateXml();
			}
		}

		public void Apply( ITask task )
		{
			// The task is stored even when it is not an ITaskStateManager, so Task works for
			// PolicyValue although DoApply then does nothing.
			m_task = task;
			DoApply( task );
		}
		
		#endregion

		#region ITaskPolicy Derivative Properties
		/// <summary>
		/// Set or retrieve the action to take on the bound task given a policy condition
		/// </summary>
		/// <remarks>
		/// Action supports: Show, Hide, Enable, Disable and Custom.
		///	Setting the action to each of these does the following behavior: the default
		///	is to show the task - to allow it - when the policy condition holds.  If the
		///	action is set to show, there is no difference.  Setting the action to Hide
		///	means the condition is reversed and the task will only be available when the
		///	policy condition does NOT hold.
		/// </remarks>
		public string Action 
		{
			get
			{
				return m_Action;
			}
			set
			{
				if( ( "|" + m_ValidActions + "|" ).IndexOf( "|" + value + "|" ) >= 0 )
				{
					m_Action = value;
					switch( m_Action )
					{
						case DO_SHOW:
							StateModifier = new VisibleStateModifier( VisibleStateModifier.Action.Show );
							break;
						case DO_HIDE:
							StateModifier = new VisibleStateModifier( VisibleStateModifier.Action.Hide );
							break;
						case DO_ENABLE:
							StateModifier = new EnabledStateModifier( EnabledStateModifier.Action.Enable );
							break;
						case DO_DISABLE:
							StateModifier = new EnabledStateModifier( EnabledStateModifier.Action.Disable );
							break;
						case DO_CUSTOM: // developer reserved use only
							StateModifier = new UndefinedStateModifier();
							break;
						default:
							StateModifier = new UndefinedStateModifier();
							break;
					}
				}
				else
				{
					throw new ArgumentException( "Attempt to set an invalid policy action." );
				}
			}
		}
		#endregion

		#region ITaskPolicy Implementations
		/// <summary>
		/// The default initialization of a policy
		/// </summary>
		/// <param name="appshell">The current app shell evaluating this policy</param>
		/// <remarks>
		/// Stores the app shell and remembers the action currently set on this policy,
		/// so that it can be written back out when the policy xml is generated.
		/// </remarks>
		public virtual void DoInitialize( IAppShell appshell )
		{
			m_appShell = appshell;
			// Captures the action at initialization time; changing Action later does not change
			// the xml written by GeneratePolicyXmlNode.
			m_ActionFromXML = Action;
		}
		protected virtual void DoApply( ITask task )
		{
			// so long as this is a state manager, we can manipulate it here
			if( task is ITaskStateManager )
			{
				// set the state manager with the object to manipulate
				this.StateModifier.StateManager = (ITaskStateManager)task;
				// now apply the current policy settings of this policy
				//   against the state manager object
				ApplyTaskPolicy();
			}
		}

		/// <summary>
		/// Apply this task policy to an ITask object
		/// </summary>
		/// <remarks>
		/// This function relies on being able to successfully case the ITask
		/// target on the <c>StateModifier</c> into an <c>ITaskStatemanager</c>. This
		/// is used to communicate with the task to change its state through the
		/// implementation of a <c>StateModifier</c>. This function also relies on the
		/// derivatives of this class to implement <c>PolicyValue</c> to provide
		/// a true or false value to control this policy.
		/// </remarks>
		protected void ApplyTaskPolicy()
		{
			// The same boolean drives both the state change and the description, so the text
			// always matches the state applied.
			bool policyStatement = PolicyValue();
			this.StateModifier.ApplyTaskPolicy( policyStatement, GetPolicyDescription( policyStatement ) );
		}
		/// <summary>
		/// This function will determine whether a particular property is available
		/// </summary>
		/// <param name="propName">The name of the task property</param>
		/// <returns>True when the task target has the named property</returns>
		protected bool TaskHasProperty( string propName )
		{
			// These helpers cast the task's state manager, so they throw until DoApply has set it,
			// and when the task does not implement INamedProperty.
			INamedProperty npTsk = (INamedProperty)this.StateModifier.StateManager ;

			return npTsk.HasProperty( propName );
		}

		/// <summary>
		/// Provides access to the ITask object associated with this policy
		/// </summary>
		protected ITask Task
		{
			get
			{
				ArgumentValidator.ValidateNonNullReference( m_task, "Task", "BasePolicy" );
				return m_task ;
			}
		}
		/// <summary>
		/// Gets the value of a named property off the task target associated with 
		/// this policy
		/// </summary>
		/// <param name="propName">The name of the task property</param>
		/// <returns>The value of the task property cast to a string</returns>
		protected string TaskPropertyValue( string propName )
		{
			INamedProperty npTsk = (INamedProperty)this.StateModifier.StateManager ;
			return (string)npTsk.GetPropertyValue( propName ) ;
		}
		/// <summary>
		/// Gets the value of a named property off the task target associated with 
		/// this policy
		/// </summary>
		/// <param name="propName">The name of the task property</param>
		/// <returns>The value of the task property as an object</returns>
		protected object TaskPropertyObject( string propName )
		{
			INamedProperty npTsk = (INamedProperty)this.StateModifier.StateManager ;
			return npTsk.GetPropertyValue( propName ) ;
		}
		/// <summary>
		/// Sets the value of a named property off the task target associated with 
		/// this policy.
		/// </summary>
		/// <param name="propName">The name of the task property</param>
		/// <param name="val">The value of the task property, cast to an object</param>
		protected void SetTaskPropertyValue( string propName, object val )
		{
			INamedProperty npTsk = (INamedProperty)this.StateModifier.StateManager;
			npTsk.SetPropertyValue(propName, val);
		}
		
		//*********************************************************************
		//* Private Members                                                   *
		//*********************************************************************
		/// <summary>
		/// The state modifier that applies the result of this policy to the task
		/// </summary>
		private TaskStateModifier StateModifier
		{
			get			{ return m_taskStateModifier; }
			set			{ m_taskStateModifier = value; }
		}
		
		//*********************************************************************
		//* Protected Members                                                 *
		//*********************************************************************
		protected string AppShellData(string key)
		{
			// Keys are scoped per app shell by prefixing its ID, e.g. ID "A1" with key "Path"
			// reads "A1Path". AppShell must already be set by initialization.
			return (string)AppShell.GlobalDataStore.GetData(AppShell.ID + key);
		}
		#endregion
		protected bool AppShellContainsData( string key )
		{
			return AppShell.GlobalDataStore.Contains( AppShell.ID + key ) ;
		}
		protected IAppShell AppShell
		{
			get 	{ return m_appShell ; }
		}

		public bool AnyActiveTasks()
		{
			if (AppShell != null)
			{
				// A direct cast: an app shell that does not implement IActiveTaskRegistryProvider
				// throws InvalidCastException here instead of returning false.
				IActiveTaskRegistryProvider taskRegistryProvider = (IActiveTaskRegistryProvider) AppShell;
				return taskRegistryProvider.ActiveTaskRegistry.Count > 0; 
			}
			return false;
		}
		protected IMessageTargetDispatcher GlobalMessageDispatcher
		{
			get 
			{
                ArgumentValidator.ValidateNonNullReference(this.AppShell, "AppShell", "BasePolicy");
				IMessageTargetDispatchers dispatcherCollection = (IMessageTargetDispatchers) this.AppShell;
				return dispatcherCollection[ "BROADCAST" ];
			}
		}

		protected IMessageTargetDispatcher LocalMessageDispatcher
		{
			get 
			{
                ArgumentValidator.ValidateNonNullReference(this.AppShell, "AppShell", "BasePolicy");
				IMessageTargetDispatchers dispatcherCollection = (IMessageTargetDispatchers) this.AppShell;
				return dispatcherCollection[ "LOCAL" ];
			}
		}
		protected virtual string PolicyElementName
		{
			get { return StandardPolicyElementName; }
		}
		protected static string StandardPolicyElementName
		{
			get { return BaseTask.POLICY_ELEMENT ; }
		}
		protected static string CanExecutePolicyElementName
		{
			get { return BaseTask.EXECUTE_POLICY_ELEMENT ; }
		}

		
		
		
		private bool IsCodeBaseRequired()
		{
			// A codebase is needed only when the policy's assembly lives in a different folder
			// than this assembly; the comparison ignores case.
			string policyDirectory = Path.GetDirectoryName(this.GetType().Assembly.Location);
			string executingDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

			return !(string.Compare(policyDirectory, executingDirectory, true) == 0);
		}
		
		private XmlAttribute GetCodeBaseAttribute(XmlDocument taskDoc)
		{
			string policyDirectory = Path.GetDirectoryName(this.GetType().Assembly.Location);

			XmlAttribute codeBaseAttribute = taskDoc.CreateAttribute(BaseTask.CODEBASE_ATTRIBUTE);
			// The folder is written bracketed as a registered path, so the xml does not hold an
			// absolute machine path when PathRegistrar knows it.
			codeBaseAttribute.Value = string.Format("[{0}]", PathRegistrar.RegisteredPathFromUrl(policyDirectory));
			return codeBaseAttribute;
		}
		
		protected XmlNode GeneratePolicyXmlNode(XmlDocument policyDocument)
		{
			// The element is appended as the document root, so each document passed in must be
			// empty or AppendChild throws.
			XmlNode policyNode = policyDocument.CreateElement(PolicyElementName);
			policyDocument.AppendChild(policyNode);
			
			XmlAttribute attr = policyDocument.CreateAttribute(BaseTask.ACTIVATION_TYPE_ATTRIBUTE);
			attr.Value = ActivationType.Local.ToString();
			policyNode.Attributes.Append(attr);

			attr = policyDocument.CreateAttribute(BaseTask.ASSEMBLY_ATTRIBUTE);
			attr.Value = this.GetType().Assembly.GetName().Name;
			policyNode.Attributes.Append(attr);

			attr = policyDocument.CreateAttribute(BaseTask.TYPE_ATTRIBUTE);
			attr.Value = this.GetType().FullName;
			policyNode.Attributes.Append(attr);

			if (IsCodeBaseRequired())
			{
				policyNode.Attributes.Append(GetCodeBaseAttribute(policyDocument));
			}
			// The action attribute is omitted when none was captured, which happens when the xml
			// is generated before initialization.
			if(m_ActionFromXML != string.Empty && m_ActionFromXML != null )
			{
				attr = policyDocument.CreateAttribute(BaseTask.ACTION_ATTRIBUTE);
				attr.Value = m_ActionFromXML;
				policyNode.Attributes.Append(attr);
			}
			return policyNode;
		}

		private TaskStateModifier m_taskStateModifier = new UndefinedStateModifier();
		private bool m_alreadyInitialized = false;
		private IAppShell m_appShell;
		private ITask m_task;
		private string m_Action = DO_SHOW;
		private string m_ActionFromXML = string.Empty;
	} // end of BasePolicy class
} // end of namespace Sage.UI.AppShell
