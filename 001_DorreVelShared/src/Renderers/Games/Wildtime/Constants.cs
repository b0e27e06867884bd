/*
 * Shared UI styling values, element tags, state strings, and static screen dimensions that can be
 * set at run time.
 */
using System;
using Xamarin.Forms;
using CocosSharp;
using SOLRANEX.Forms.Controls.Buttons;

namespace DorreVel.Shared.Renderers.Games.Wildtime
{
	public class Constants {
		public static readonly Color BackgroundColor = Color.FromHex("E6D1BC");
		public static readonly Color TextColor = Color.FromHex("603427");
		public static readonly Thickness DefaultPadding = new Thickness(10);
		public static readonly Color ButtonColor = Color.FromHex("9E151A");
		public static readonly Color ButtonFill = Color.FromHex("E6D1BC");
		/// <summary>
		/// Device.OnPlatform picks the iOS, Android or Windows Phone value; Windows Phone gets an
		/// empty string.
		/// </summary>
		public static readonly string BackButtonText = Device.OnPlatform<string>(" < BACK ", "< BACK", String.Empty);
		public static readonly string GoToUrl = "https://www.rewards.example/players_club";
		public static readonly double LoadingOpacity = 0.75;
		public static readonly Style ButtonStyle = new Style(typeof(ExButton)) {
			Setters = {
				new Setter{ Property = Button.BackgroundColorProperty, Value = Constants.ButtonColor },
				new Setter{ Property = Button.BorderRadiusProperty, Value = 0 },
				new Setter{ Property = Button.FontAttributesProperty, Value = FontAttributes.Bold },
				new Setter{ Property = Button.FontFamilyProperty, Value = "Tahoma" },
				new Setter{ Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Button)) },
				new Setter{ Property = Button.TextColorProperty, Value = Color.White },
			}
		};
		public static readonly double ContentSpacing = 25;
		/// <summary>
		/// 90 on iOS and Android, and 0 on Windows Phone.
		/// </summary>
		public static double ButtonWidth = Device.OnPlatform<int>(90, 90, 0);
		public static double ButtonHeight = 50;

		public static double gFramerate
		{
			get
			{
				// 1/60, about 0.0167 seconds per frame.
				return 1.0 / 60.0;
			}
		}
		/// <summary>
		/// Every screen dimension and aspect ratio below starts at 1000 or 1.0 until a caller sets
		/// it.
		/// </summary>
		private static float screenWidth = 1000.0f;
		public static float gScreenWidth
		{
			get
			{
				return Constants.screenWidth;
			}
			set
			{
				Constants.screenWidth = value;
			}
		}
		private static float screenHeight = 1000.0f;
		public static float gScreenHeight
		{
			get
			{
				return Constants.screenHeight;
			}
			set
			{
				Constants.screenHeight = value;
			}
		}
		private static float aspectRatio = 1.0f;
		public static float gAspectRatio
		{
			get
			{
				return Constants.aspectRatio;
			}
			set
			{
				Constants.aspectRatio = value;
			}
		}
		private static float fullScreenWidth = 1000.0f;
		public static float gFullScreenWidth
		{
			get
			{
				return Constants.fullScreenWidth;
			}
			set
			{
				Constants.fullScreenWidth = value;
			}
		}
		private static float fullScreenHeight = 1000.0f;
		public static float gFullScreenHeight
		{
			get
			{
				return Constants.fullScreenHeight;
			}
			set
			{
				Constants.fullScreenHeight = value;
			}
		}
		private static float fullAspectRatio = 1.0f;
		public static float gFullAspectRatio
		{
			get
			{
				return Constants.fullAspectRatio;
			}
			set
			{
				Constants.fullAspectRatio = value;
			}
		}

		public static CCColor4B gDefaultBackgroundColor
		{
			get
			{
				// Each read returns a new fully opaque color value, with alpha 255.
				return new CCColor4B(64, 64, 64, 255);
			}
		}

		public static CCColor4B gContentPageBackgroundColor
		{
			get
			{
				return new CCColor4B(29, 52, 78, 255);
			}
		}

		#region tags
		/// <summary>
		/// Integer tags used to find specific child nodes; each tag has a distinct value.
		/// </summary>
		public static int gTileSymbolSpriteTag = 111;
		public static int gTileAnimSpriteTag = 99;
		public static int gTileGlowSpriteTag = 77;
		public static int gDialogBoxTag = 121;
		public static int gMoveToTableTag = 131;
		#endregion tags

		#region states

		public static string GeneralMessageTitle = "An Error Occured";
		/// <summary>
		/// Compile-time state names, unlike the assignable GeneralMessageTitle above.
		/// </summary>
		public const string CompleteState = "complete";
		public const string ActiveState = "active";
		public const string InactiveState = "inactive";

		#endregion states
	}
}
