/*
 * Holds screen sizes as settable statics that other code fills in and reads.
 */
using SOLRANEX.Core.Static;

namespace DorreVel.Shared
{
	public static class ScreenConfig
	{
		public static double Width { get; set; }
		public static double Height { get; set; }
		public static double AspectRatio { get; set; }
		public static double FullWidth { get; set; }
		public static double FullHeight { get; set; }
		public static double FullAspectRatio { get; set; }
		public static double ScreenOffset { get; set; }

		//Statics
		public static double MaxPortraitAspectRatio = 0.5633802816901409;
		/// <summary>
		/// Computed once from MaxPortraitAspectRatio when the class loads, about 1.775, so later
		/// changes to that field do not update it.
		/// </summary>
		public static double MinLandscapeAspectRatio  = 1 / MaxPortraitAspectRatio;
	}
}
