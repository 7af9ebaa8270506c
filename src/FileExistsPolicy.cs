using System;
using System.IO;

using Sage.Activation; 
using Sage.Messaging;
using Sage.Configuration;

namespace Sage.UI.AppShell
{
	/// <summary>
	/// A policy whose condition holds when a given file or directory exists.
	/// </summary>
	public class FileExistsPolicy : BasicPolicyWithInfo, ITaskFolderPolicy
	{
		public static string FILEEXISTS_INFO_ELEMENT = "FileExistsInfo";
		public static string PATH_ATTRIBUTE = "FileSpec";

		private int m_pathIdx;
		private string m_path;
		
		public FileExistsPolicy() : base( FILEEXISTS_INFO_ELEMENT )
		{
			// set up indexes - the path is a required attribute in our tag
			m_pathIdx         = this.AttributeList.Add( new RequiredPolicyAttribute( PATH_ATTRIBUTE ) );
		}
		//***************************************************
		// Inheritant FROM ITaskPolicy
		//***************************************************
		public override void DoInitializeFromXml(IAppShell appshell, string xmlInfo)
		{
			base.DoInitializeFromXml( appshell, xmlInfo );

			// extract the attributes values now and store them in our members
			// the Path Attribute
			m_path = ((PolicyAttributeBase)this.AttributeList[m_pathIdx]).Value;
		}

		protected override bool PolicyValue()
		{
			// The stored path can hold registered path names; it is resolved on every evaluation,
			// so the result follows the current file system.
			string checkThis = PathRegistrar.ResolveUrl( m_path );

			// A directory with the given path counts as well as a file.
			if( File.Exists( checkThis ) || Directory.Exists( checkThis ) )
				return true;
			return false;
		}

		/// <summary>
		/// Describes the policy condition for the resolved path.
		/// </summary>
		public override string GetPolicyDescription( bool turnOn )
		{
			string checkThis = PathRegistrar.ResolveUrl( m_path );
			
			return string.Format( turnOn ? TaskPolicyStrings.FILE_EXISTS_ON: TaskPolicyStrings.FILE_EXISTS_OFF,
				checkThis );
		}

		#region ITaskFolderPolicy Members

		public bool ValueForFolder
		{
			get { return this.PolicyValue(); }
		}
		
		#endregion
	}
}
