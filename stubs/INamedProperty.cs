// Stand-in for the outside reflection library: properties of an object reached by name.
namespace Sage.Reflection
{
	/// <summary>
	/// An object whose properties are read and written by name.
	/// </summary>
	public interface INamedProperty
	{
		bool HasProperty( string name );
		object GetPropertyValue( string name );
		void SetPropertyValue( string name, object value );
	}
}
