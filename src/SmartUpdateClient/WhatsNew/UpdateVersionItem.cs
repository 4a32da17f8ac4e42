/*
 * Holds one version entry from the what's-new XML: Parse copies the text of the child elements
 * named Version and Text and ignores all others; a missing child leaves its value null.
 */
using System;
using System.Xml;

namespace SmartUpdateClient.WhatsNew
{
	public class UpdateVersionItem
	{
		private string version;
		private string text;

		public UpdateVersionItem()
		{
		}

		public string Version
		{
			get { return version; }
		}

		public string Text
		{
			get { return text; }
		}

		/// <summary>
		/// 解析cbs平台传回的信息，并记录需要的信息
		/// </summary>
		/// <param name="xmlNode"></param>
		public void Parse(XmlNode xmlNode)
		{
			foreach (XmlNode node in xmlNode.ChildNodes)
			{
				switch (node.Name)
				{
					case "Version":
						version = node.InnerText;
						break;
					case "Text":
						text = node.InnerText;
						break;
				}
			}
		}
	}
}
