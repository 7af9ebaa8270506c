// Stand-in for the outside configuration library's registered paths: a folder is registered under
// a name, and "[Name]" at the start of a path stands for that folder.
using System;
using System.Collections;

namespace Sage.Configuration
{
	/// <summary>
	/// Names folders, and resolves the names at the start of a path.
	/// </summary>
	public class PathRegistrar
	{
		private static Hashtable m_Paths = new Hashtable();

		private PathRegistrar()
		{
		}

		/// <summary>
		/// Registers a folder under a name.
		/// </summary>
		public static void Register( string name, string folder )
		{
			m_Paths[name] = folder;
		}

		/// <summary>
		/// Replaces a leading "[Name]" with the folder registered under Name; a bracketed text
		/// that is no registered name stands for itself.
		/// </summary>
		public static string ResolveUrl( string url )
		{
			if( url == null || ! url.StartsWith( "[" ) )
				return url;
			int end = url.IndexOf( ']' );
			if( end < 0 )
				return url;
			string name = url.Substring( 1, end - 1 );
			string folder = (string)m_Paths[name];
			if( folder == null )
				folder = name;
			return folder + url.Substring( end + 1 );
		}

		/// <summary>
		/// Gives the name under which a folder is registered, else the folder itself.
		/// </summary>
		public static string RegisteredPathFromUrl( string url )
		{
			foreach( DictionaryEntry entry in m_Paths )
			{
				if( string.Compare( (string)entry.Value, url, true ) == 0 )
					return (string)entry.Key;
			}
			return url;
		}
	}
}
