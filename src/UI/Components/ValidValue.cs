/*
 * Holds one value and description pair, as used in a combo box's valid values, by forwarding both
 * to an IValidValue from Global.Factories. It starts unbound, and setting SAPObject in the SAP
 * view replaces the backend with one built on the SAP valid value. ToXml and FromXml use a
 * "ValidValue" element with description and value attributes. ToFrameworkXml writes the same pair
 * under the lowercase element name "validvalue".
 */
using System.Linq;
using System.Xml;

namespace BelreLio.UI.Components
{
	public class ValidValue :
		Component,
		IValue
	{
		internal ValidValue()
		{
			internValidValue = Global.Factories.ValidValue_GetInternal(null);
		}

		public static ValidValue CreateNew()
		{
			return Global.Factories.ValidValue_CreateNew();
		}

		internal static ValidValue GetFromSAPObject(SAPbouiCOM.ValidValue sapVal)
		{
			return Global.Factories.ValidValue_GetFromSAPObject(sapVal);
		}

		internal static ValidValue GetFromXml(XmlNode node)
		{
			return Global.Factories.ValidValue_GetFromXml(node);
		}

		internal SAPbouiCOM.ValidValue SAPObject
		{
			get
			{
				// The cast succeeds only when the backend is a ValidValueSAP; for any other
				// backend it throws InvalidCastException.
				return ((ValidValueSAP)internValidValue).SAPObject;
			}
			set
			{
				if (Global.View != Global.ViewState.SAP)
				{
					throw new Exceptions.OperationNotAllowedException("Can not set SAP object in Web mode");
				}
				// The new backend wraps the SAP object; Description and Value set earlier are not
				// copied over by this code.
				internValidValue = Global.Factories.ValidValue_GetInternal(value);
			}
		}

		private IValidValue internValidValue;

		public string Description
		{
			get
			{
				return internValidValue.Description;
			}
			set
			{
				internValidValue.Description = value;
			}
		}

		public string Value
		{
			get
			{
				return internValidValue.Value;
			}
			set
			{
				internValidValue.Value = value;
			}
		}

		/// <summary>
		/// Appends a new ValidValue child to parentNode and writes both fields onto it as
		/// attributes.
		/// </summary>
		internal override void ToXml(XmlNode parentNode, XmlDocument xdoc)
		{
			XmlNode valNode = xdoc.CreateElement("ValidValue");
			parentNode.AppendChild(valNode);

			XmlAttribute attribute = xdoc.CreateAttribute("description");
			attribute.Value = this.Description;
			valNode.Attributes.Append(attribute);

			attribute = xdoc.CreateAttribute("value");
			attribute.Value = this.Value;
			valNode.Attributes.Append(attribute);
		}

		/// <summary>
		/// Each attribute is applied only when present, so a missing attribute keeps the current
		/// value.
		/// </summary>
		internal void FromXml(XmlNode node)
		{
			if (node.Attributes["description"] != null)
			{
				this.Description = node.Attributes["description"].Value;
			}
			if (node.Attributes["value"] != null)
			{
				this.Value = node.Attributes["value"].Value;
			}
		}

		internal override void ToFrameworkXml(XmlNode parentNode)
		{
			// The element is created from parentNode's own document, so no XmlDocument has to be
			// passed in.
			XmlDocument xdoc = parentNode.OwnerDocument;
			XmlNode valNode = xdoc.CreateElement("validvalue");
			parentNode.AppendChild(valNode);

			XmlAttribute attribute = xdoc.CreateAttribute("description");
			attribute.Value = this.Description;
			valNode.Attributes.Append(attribute);

			attribute = xdoc.CreateAttribute("value");
			attribute.Value = this.Value;
			valNode.Attributes.Append(attribute);
		}
	}
}
