// Stands in for the maker's social plugin's Facebook friend record (Zenmetor.Plugins.ASocial.FacebookUser).
using System;

namespace Zenmetor.Plugins.ASocial
{
	public class FacebookUser
	{
		public string id;
		public string name;
		public Uri pictureUrl;
	}
}
