// Stands in for the maker's analytics wrapper (zenmetor.Analytics.AStats_Wrapper): events are
// logged through the engine's Debug.
using System.Collections.Generic;
using System.Linq;

namespace zenmetor.Analytics
{
	public class AStats_Wrapper
	{
		static AStats_Wrapper instance;

		public static AStats_Wrapper Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new AStats_Wrapper();
				}
				return instance;
			}
		}

		public void LogEvent(string name, string st1, string st2, string st3, int level, int val, Dictionary<string, string> data)
		{
			string fields = data == null ? "" : string.Join(", ", data.Select(p => p.Key + "=" + p.Value));
			UnityEngine.Debug.Log("Stats: " + name + " " + st1 + " " + st2 + " " + st3 + " " + level + " " + val + " {" + fields + "}");
		}
	}
}
