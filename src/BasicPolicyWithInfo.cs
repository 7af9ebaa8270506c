using System;
using System.Xml;

namespace Sage.UI.AppShell
{
	/// <summary>
	/// A policy that carries its own information element with a list of attributes.
	/// </summary>
	public abstract class BasicPolicyWithInfo : BasePolicy
	{
		private string m_PolicyInfoElement;								// our information element name
		private System.Collections.ArrayList m_PolicyInfoAttributes = new System.Collections.ArrayList() ;	// our attribute list

		public BasicPolicyWithInfo( string elementName )
		{
			m_PolicyInfoElement = elementName;
		}

		public System.Collections.ArrayList AttributeList 
		{
			get { return m_PolicyInfoAttributes; }
		}

		public override void DoInitializeFromXml(IAppShell appshell, string xmlInfo)
		{
			// Initialize runs first, so a failure below still leaves the policy marked initialized
			// and a second load is ignored.
			Initialize( appshell );
			// error case
			if (m_PolicyInfoAttributes.Count == 0)
				throw new Exception("You must provide policy attributes.");

			XmlDocument doc = new XmlDocument();
			// xmlInfo must be well formed; null or malformed text throws from LoadXml.
			doc.LoadXml(xmlInfo);

			// see if we can locate our information
			XmlNode policyInfo = doc.SelectSingleNode( "//" + m_PolicyInfoElement ) ;
			
			if (policyInfo == null)
			{
				string message = String.Format("Missing policy information node. {0} required.", m_PolicyInfoElement);
				throw new ArgumentException(message, "xmlPolicyInfo");
			}
			
			// call each pia load function
			foreach ( PolicyAttributeBase pia in m_PolicyInfoAttributes )
				pia.LoadFromXML( policyInfo );
		}

		protected override string DoGenerateXml()
		{
			XmlDocument xmldoc = new XmlDocument();
			XmlNode thisPolicy = GeneratePolicyXmlNode(xmldoc) ;

			// generate the POLICY INFO element
			XmlElement policy = xmldoc.CreateElement(BaseTask.POLICY_INFO_ELEMENT);
			thisPolicy.AppendChild(policy);

			XmlElement myInfo = xmldoc.CreateElement(m_PolicyInfoElement);

			// call each pia write function
			foreach ( PolicyAttributeBase pia in m_PolicyInfoAttributes )
			{
				// Attributes with a null or empty value are left out, so a required attribute with
				// no value is missing on reload and then fails to load.
				if( pia.Value != null && pia.Value.Length > 0 )
					pia.WriteToXML(myInfo);
			}
			
			policy.AppendChild(myInfo);

			return xmldoc.OuterXml;
		}
	}
}
