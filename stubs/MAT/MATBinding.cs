// Stand-in for the MobileAppTracking SDK (MATSDK.MATBinding): no service is reached; calls are counted.
namespace MATSDK
{
	public static class MATBinding
	{
		public static int initCount, sessionCount;
		public static void Init(string advertiserId, string conversionKey) => initCount++;
		public static void MeasureSession() => sessionCount++;
	}
}
