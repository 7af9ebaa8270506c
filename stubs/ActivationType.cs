// Stand-in for the outside activation library: only the activation type that the policies write.
namespace Sage.Activation
{
	/// <summary>
	/// How a task element is activated.
	/// </summary>
	public enum ActivationType
	{
		Local
	}
}
