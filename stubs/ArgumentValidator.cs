// Stand-in for the outside diagnostics library: argument checks.
using System;

namespace Sage.Diagnostics
{
	/// <summary>
	/// Checks arguments and throws the matching exception.
	/// </summary>
	public class ArgumentValidator
	{
		private ArgumentValidator()
		{
		}

		public static void ValidateNonNullReference( object value, string name, string owner )
		{
			if( value == null )
				throw new ArgumentNullException( name, string.Format( "{0} must not be null in {1}.", name, owner ) );
		}
	}
}
