// Stand-in for the event-argument types of the Google Mobile Ads plug-in (GoogleMobileAds.Api); plain data holders.
// The ad stand-in itself lives in stubs/Services/.
using System;

namespace GoogleMobileAds.Api
{
	public partial class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public partial class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}
}
