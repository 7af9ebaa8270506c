namespace Sage.UI.AppShell
{
	/// <summary>
	/// A policy whose condition never holds.
	/// </summary>
	public class AlwaysFalsePolicy : BasicPolicy
	{
		public AlwaysFalsePolicy()
		{
		}
		protected override bool PolicyValue()
		{
			// Combined with the action, this gives a constant result: Show or Enable always turn
			// the task off, Hide or Disable always turn it on.
			return false;
		}
		/// <summary>
		/// Describes the policy condition.
		/// </summary>
		public override string GetPolicyDescription( bool turnOn )
		{
			return TaskPolicyStrings.ALWAYS_FALSE;
		}
	}
}
