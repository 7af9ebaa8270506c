// Stand-in for the outside xml helper library: reads attributes of an xml element.
using System;
using System.Xml;

namespace Sage.Xml
{
	/// <summary>
	/// Reads attributes of an xml element.
	/// </summary>
	public class XmlHelper
	{
		private XmlHelper()
		{
		}

		public static bool AttributeExists( XmlNode node, string name )
		{
			return node.Attributes != null && node.Attributes[name] != null;
		}

		/// <summary>
		/// Returns the value of an attribute that must be present.
		/// </summary>
		public static string GetRequiredAttribute( XmlNode node, string name )
		{
			if( ! AttributeExists( node, name ) )
				throw new ArgumentException( string.Format( "Required attribute {0} is missing from element {1}.", name, node.Name ), name );
			return node.Attributes[name].Value;
		}
	}
}
