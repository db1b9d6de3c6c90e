// Stand-in for Unity Ads: how to show a video and whom to tell how it ended.
using System;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}
}
