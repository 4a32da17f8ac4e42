/*
 * Parses the what's-new XML into download and purchase fields plus a list of version entries, and
 * renders those entries as HTML release notes. The static Parse loads the file with external
 * resolution disabled and fills a new instance through the private Parse, which collects the
 * root's known children, then loads versions from WhatNews, falling back to BuyWhatNews.
 * HasNewVersion, NewestVersion and WhatsNewText are computed from the stored fields on each read.
 */
using System;
using System.Xml;
using SmartUpdateClient.Language;

namespace SmartUpdateClient.WhatsNew
{
	/// <summary>
	/// 服务器返回结果
	/// 保存用于初始化updateForm 的liveUpdateTextBox控件中所需文本
	/// </summary>
	public class WhatsNewContent
	{
		/// <summary>
		/// Captured once at type initialization, so the generated HTML keeps the language that was
		/// active at that moment.
		/// </summary>
		private static readonly string MultiVersionInfo = CustomLanguages.INF_MultiVersion;
		private static readonly string OneVersionInfo = CustomLanguages.INF_OneVersion;
		private static readonly string WhatsNewInfo = CustomLanguages.INF_WhatsNew;
		private static readonly string VersionInfo = CustomLanguages.INF_UpdateVersion;
	
		private UpdateVersionList versionList;  //用于保存在什么情况下，提示更新

		private string exeUrl;      //cbs whatsnewxml 中有ExeUrl元素
		private string buyUrl;      //whatNew.xml中有BuyUrl元素
		private string regKeyCode;  //RegkeyCode元素
		private string confirm;     // whatNew.xml中的confirm 元素

		private string newestVersion;
		private string whatsNewHtml;

		public WhatsNewContent()
		{
			versionList = new UpdateVersionList();
		}

		/// <summary>
		/// 解析来自cbs返回的messageDocument.xml文件
		/// </summary>
		/// <param name="xmlDocFile"></param>
		/// <returns></returns>
		public static WhatsNewContent Parse(string xmlDocFile)
		{
			WhatsNewContent response = new WhatsNewContent();

			try
			{
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the document from fetching external DTDs or entities while
                // loading.
                doc.XmlResolver = null;
                doc.Load(xmlDocFile);
                response.Parse(doc.DocumentElement);
			}
			catch (Exception)
			{
                
			}
			// Any load or parse exception is swallowed, so a missing or malformed file yields an
			// instance with no versions and HasNewVersion false instead of an error.
			return response;
		}

		public bool HasNewVersion
		{
			get
			{
				// Needs both an ExeUrl element and at least one version entry with a non-empty
				// Version.
				return !String.IsNullOrEmpty(ExeUrl) && !String.IsNullOrEmpty(NewestVersion);
			}
		}

		public string ExeUrl
		{
			get { return exeUrl; }
		}

		public string BuyUrl
		{
			get { return buyUrl; }
		}

		public string RegKeyCode
		{
			get { return regKeyCode; }
		}

		public string Confirm
		{
			get { return confirm; }
		}

		/// <summary>
		/// 获取显示在liveUpdateTextBox控件中的文本信息
		/// </summary>
		/// <returns></returns>
		public string WhatsNewText
		{
			get
			{
                // Built in layers: the "What's new" heading, then for each version a heading such
                // as "Version 2.1:" followed by one li per line of its Text; afterwards the prompt
                // heading and then a style block are prepended.
                whatsNewHtml = string.Format("<h5 class = \"setFont\"><b>{0:s}</b></h5>", WhatsNewInfo);

				foreach (UpdateVersionItem item in versionList)
				{
                    string htmllist = String.Empty;

                    // Text is split on '\n' only, so a CR from CRLF line ends stays at the end of
                    // each li, and an empty line produces an empty li.
                    string[] lines = item.Text.Split(new Char[] { '\n' });
                    whatsNewHtml += string.Format("<h5 class = \"setFont\">{0:s} {1:s}:</h5>", VersionInfo, item.Version);

                    foreach (string line in lines)
                    { 
                        htmllist += string.Format("<li class = \"setFont\">{0:s}</li>", line);
                    }

                    whatsNewHtml += htmllist;
				}

				// Two or more entries choose the multi-version prompt; one entry or none choose
				// the single-version prompt.
				whatsNewHtml = string.Format("<h5 class = \"setFont\"><b>{0:s}</b></h5>", VersionList.Count > 1 ? MultiVersionInfo : OneVersionInfo) + whatsNewHtml;

                whatsNewHtml = "<style type=\"text/css\">.setFont{font-family: 'Open sans'; font-size: 10.5pt}</style>" + whatsNewHtml;

				return whatsNewHtml;
			}
		}

		/// <summary>
		/// 用于存放在什么情况下，提示更新
		/// </summary>
		public UpdateVersionList VersionList
		{
			get { return versionList; }
		}

		/// <summary>
		/// 获取cbs messageDocument.xml返回结果中最新版本的版本号
		/// </summary>
		public string NewestVersion
		{
            get 
            {
                if (versionList.Count > 0)
				{
					// The first entry in document order is taken as the newest; entries are not
					// sorted or compared.
					newestVersion = versionList[0].Version;
					return newestVersion;
				}
				return String.Empty;
            }
		}

		/// <summary>
		/// 解析cbs返回的messageDocument.xml文件
		/// </summary>
		/// <param name="cbsResponseNode"></param>
		private void Parse(XmlNode cbsResponseNode)
		{
			if (cbsResponseNode == null)
			{
				return;
			}

			XmlNode whatNewsNode = null;	//更新提示versionlist
			XmlNode buyWhatNewsNode = null;	//试用提示更新versionlist

			foreach (XmlNode node in cbsResponseNode.ChildNodes)
			{
				switch (node.Name)
				{
					case "ExeUrl":
						exeUrl = node.InnerText;
						break;
					case "BuyUrl":
						buyUrl = node.InnerText;
						break;
					case "RegkeyCode":
						regKeyCode = node.InnerText;
						break;
					case "Confirm":
						confirm = node.InnerText;
						break;
					case "WhatNews":
						whatNewsNode = node;
						break;
					case "BuyWhatNews":
						buyWhatNewsNode = node;
						break;
				}
			}

			versionList.Clear();
			// BuyWhatNews is consulted only when a WhatNews element exists but contains no element
			// children; with no WhatNews element at all, no versions are loaded.
			if (whatNewsNode != null && LoadVersions(whatNewsNode) == 0)
			{
				LoadVersions(buyWhatNewsNode);
			}
		}

		private int LoadVersions(XmlNode xmlNode)
		{
			if (xmlNode == null)
			{
				return 0;
			}

			UpdateVersionItem versionItem;

			int count = 0;
			foreach (XmlNode node in xmlNode.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element)
				{
					versionItem = new UpdateVersionItem();
					versionList.Add(versionItem);
					// count matches the new item's index because loading always starts on an empty
					// list: Parse clears it first, and the BuyWhatNews pass runs only after the
					// WhatNews pass added nothing.
					versionList[count].Parse(node);
					count++;
				}
			}
			return count;
		}


		/// <summary>
		/// 重置信息
		/// </summary>
		public void Reset()
		{
			// Resets the parsed fields to empty strings and empties the version list, which makes
			// HasNewVersion false.
			exeUrl = string.Empty;
			buyUrl = string.Empty;
			regKeyCode = string.Empty;
			confirm = string.Empty;
			versionList.Clear();
		}


	}
}
