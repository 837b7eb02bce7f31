// Stand-in for Mono.Xml.SecurityParser (Mono's small XML reader that Unity ships): LoadXml(text)
// then ToXml() gives the document as a System.Security.SecurityElement tree. Parsing is handed on
// to System.Xml. Attribute values and text are stored escaped, as SecurityElement requires; its
// Attribute() and Text getters give them back unescaped.
using System.Security;
using System.Text;
using System.Xml;

namespace Mono.Xml
{
	public class SecurityParser
	{
		private SecurityElement m_root;

		public void LoadXml(string xml)
		{
			// Text decoded from a file with a byte-order mark still carries it; XmlDocument refuses it.
			if (xml != null && xml.Length > 0 && xml[0] == '\uFEFF')
			{
				xml = xml.Substring(1);
			}
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			m_root = ToElement(doc.DocumentElement);
		}

		public SecurityElement ToXml()
		{
			return m_root;
		}

		private static SecurityElement ToElement(XmlElement xmlElement)
		{
			SecurityElement element = new SecurityElement(xmlElement.Name);
			foreach (XmlAttribute attribute in xmlElement.Attributes)
			{
				element.AddAttribute(attribute.Name, SecurityElement.Escape(attribute.Value));
			}
			StringBuilder text = null;
			foreach (XmlNode child in xmlElement.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element)
				{
					element.AddChild(ToElement((XmlElement)child));
				}
				else if (child.NodeType == XmlNodeType.Text || child.NodeType == XmlNodeType.CDATA)
				{
					if (text == null)
					{
						text = new StringBuilder();
					}
					text.Append(child.Value);
				}
			}
			if (text != null)
			{
				element.Text = SecurityElement.Escape(text.ToString());
			}
			return element;
		}
	}
}
