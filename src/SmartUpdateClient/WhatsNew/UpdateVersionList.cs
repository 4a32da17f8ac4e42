/*
 * Named list type for the version entries parsed from the what's-new XML.
 */
using System.Collections.Generic;

namespace SmartUpdateClient.WhatsNew
{
    public class UpdateVersionList : List<UpdateVersionItem>
	{
		public UpdateVersionList()
		{
		}
	}
}
