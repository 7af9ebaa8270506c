using System;
using System.Xml;
using Sage.Diagnostics;
using Sage.Reflection;

namespace Sage.UI.AppShell
{
	/// <summary>
	/// A basic policy that carries no extra policy information in its xml.
	/// </summary>
	public abstract class BasicPolicy : BasePolicy
	{
		/// <summary>
		/// Creates an instance of the BasicPolicy class.
		/// </summary>
		public BasicPolicy()
		{
		}

		/// <summary>
		/// Initialize is called before the check, so a failing input still leaves the policy marked
		/// initialized.
		/// </summary>
		public override void DoInitializeFromXml(IAppShell appshell, string xmlInfo)
		{
			Initialize( appshell );
			// this is an error case - if derived policies occur with
			//   information, they need to override the DoInitialize
			//   function and handle the info themselves
			if( xmlInfo != null && xmlInfo != String.Empty )
				throw new ArgumentException( "If you have extra information required for the policy, use BasePolicyWithInfo instead." );
		}

		protected override string DoGenerateXml()
		{
			XmlDocument xmldoc = new XmlDocument();
			// The returned node is not needed; it is already the document root.
			GeneratePolicyXmlNode(xmldoc);
			return xmldoc.OuterXml ;
		}
	} // end of BasicPolicy class
}
