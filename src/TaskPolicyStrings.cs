/*
 * Holds the reason texts that policies pass along with each state change; the FILE_EXISTS pair
 * takes the resolved path as {0} through string.Format, and the others are used unchanged.
 */
namespace Sage.UI.AppShell
{
	/// <summary>
	/// Descriptions of the task policy conditions.
	/// </summary>
	public class TaskPolicyStrings
	{
		public static string ALWAYS_FALSE = "- This task is never available";
		public static string FILE_EXISTS_ON = "- {0} exists";
		public static string FILE_EXISTS_OFF = "- {0} does not exist";
		public static string NO_TASK_ACTIVE_ON = "- No other task is active";
		public static string NO_TASK_ACTIVE_OFF = "- Another task is active";
		public static string SPECIFIC_TASK_ACTIVE_ON = "- No conflicting task is active";
		public static string SPECIFIC_TASK_ACTIVE_OFF = "- A conflicting task is active";

	}
}
