namespace Sage.UI.AppShell
{
	/// <summary>
	/// The element and attribute names of a task definition.
	/// </summary>
	public class BaseTask
	{
		public const string POLICY_ELEMENT = "Policy";
		public const string EXECUTE_POLICY_ELEMENT = "CanExecutePolicy";
		public const string POLICY_INFO_ELEMENT = "PolicyInfo";
		public const string ACTIVATION_TYPE_ATTRIBUTE = "ActivationType";
		public const string ASSEMBLY_ATTRIBUTE = "Assembly";
		public const string TYPE_ATTRIBUTE = "Type";
		public const string CODEBASE_ATTRIBUTE = "CodeBase";
		public const string ACTION_ATTRIBUTE = "Action";
	}
}
