/*
 * Holds one named string attribute of a policy information element and moves its value between the
 * object and xml. The base class keeps the name and the value. The optional kind falls back to a
 * default when the attribute is missing, while the required kind always reads it through
 * XmlHelper.GetRequiredAttribute. BasicPolicyWithInfo calls LoadFromXML with the located info node
 * and WriteToXML with the element it is building.
 */
using System.Xml;
using Sage.Xml;

namespace Sage.UI.AppShell
{
	/// <summary>
	/// Base class for a named attribute of a policy information element.
	/// </summary>
	public abstract class PolicyAttributeBase
	{
		private string m_Name;
		/// <summary>
		/// Starts empty rather than null, so BasicPolicyWithInfo's length check skips writing an
		/// attribute that was never loaded or set.
		/// </summary>
		private string m_Value = string.Empty;
		protected PolicyAttributeBase( string name )
		{
			m_Name = name;
		}

		public string Name
		{
			get { return m_Name; }
		}

		public string Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		public abstract void LoadFromXML (XmlNode policyInfo);
		public abstract void WriteToXML (XmlElement customInfoElement);
	}

	public class OptionalPolicyAttribute : PolicyAttributeBase
	{
		private string m_DefaultValue;

		public OptionalPolicyAttribute( string name ) : base(name)
		{
			m_DefaultValue = string.Empty;
		}

		public OptionalPolicyAttribute( string name, string defaultValue ) : base( name )
		{
			m_DefaultValue = defaultValue;
		}

		public override void LoadFromXML (XmlNode policyInfo)
		{
			if (XmlHelper.AttributeExists(policyInfo, this.Name))
			{
				this.Value = XmlHelper.GetRequiredAttribute(policyInfo, this.Name);
			}
			else
			{
				// A missing attribute takes the default, which is empty when the one-argument
				// constructor was used.
				this.Value = m_DefaultValue;
			}
		}

		public override void WriteToXML (XmlElement customInfoElement)
		{
			if (this.Value != null)
				customInfoElement.SetAttribute (this.Name, this.Value);
		}

	}

	public class RequiredPolicyAttribute : PolicyAttributeBase
	{
		public RequiredPolicyAttribute( string name ) : base(name)
		{
		}
		public override void LoadFromXML (XmlNode policyInfo)
		{
			this.Value = XmlHelper.GetRequiredAttribute (policyInfo, this.Name);
		}

		public override void WriteToXML (XmlElement customInfoElement)
		{
			// Written as is, with no null check.
			customInfoElement.SetAttribute (this.Name, this.Value);
		}

	}
}
