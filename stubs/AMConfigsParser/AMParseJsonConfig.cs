// Stands in for the AM SDK's build-parameter reader (AMConfigsParser): parses the AMBuildParams.json that ships in Resources.
using System;
using UnityEngine;

namespace AMConfigsParser
{
	[Serializable]
	public class AMBuildParams
	{
		public bool unlock;
		public bool hasBanner;
		public string payment;
		public string bundle;
		public string platform;
	}

	public static class AMParseJsonConfig
	{
		public static AMBuildParams GetAMBuildParams()
		{
			TextAsset json = Resources.Load<TextAsset>("AMBuildParams");
			return JsonUtility.FromJson<AMBuildParams>(json.text);
		}
	}
}
