/*
 * Holds the app-wide settings in one static class: project flags, asset and button image names,
 * remote page keys, colours, spacing, game-setup values, error texts and shared Xamarin.Forms
 * styles. Constants are fixed at compile time, while the colours and styles are static readonly
 * objects built when the class is first used. Those initializers run in textual order, so a style
 * must come after any readonly value it reads.
 */
using CocosSharp;
using DorreVel.Shared.Services.Mobile;
using DorreVel.Shared.Multiplatform.Extensions;
using DorreVel.Shared.Util;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.Controls.Buttons;
using SOLRANEX.Forms.MVVM.Pages;
using Xamarin.Forms;
using DateTimeExtensions = SOLRANEX.Core.Extensions.DateTimeExtensions;
using Device = Xamarin.Forms.Device;
using Size = Xamarin.Forms.Size;

namespace DorreVel.Shared
{
	public static class AppConfig
	{
		#region Project
		/// <summary>
		/// const values are copied into each calling assembly when it compiles, so changing one
		/// needs those assemblies rebuilt.
		/// </summary>
		public const bool IsLive = true;
		public const bool IsFirebaseAnalyticsActive = true;
		public const int ProjectId = 3;
		public const string DatabasePath = "CashwordLogs.db3";
		public const string AppDataScheme = "ixvotec";
		public const string AppUserAgent = "Cashword";
		#endregion

		#region Assets
		public const string LOGO_FILENAME = "cashword_logo.png";
		public const string BUTTON_BORDER = "btn_menu_on.png";
		public const string BACKGROUND_IMAGE = "Underwater_Background.png";
		public const string OTHERBACKGROUND = " Underwater_Background.png";
		/// <summary>
		/// Doubles as the on-state marker: App.ToggleBackgroundMusic compares the home page's music
		/// icon with this name to decide whether music plays.
		/// </summary>
		public const string MusicOn = "btn_music_on.png";
		public const string MusicOff = "btn_music_off.png";
		/// <summary>
		/// Unlike the image names around them, this key and ShowInstructions and SfxToggleCacheKey
		/// are keys, not file names.
		/// </summary>
		public const string MusicToggleCacheKey = "MusicToggle";
		public const string ShowInstructions = "ShowInstructions";
		public const string SfxOn = "btn_sfx_on.png";
		public const string SfxOff = "btn_sfx_off.png";
		public const string SfxToggleCacheKey = "SfxToggle";
		/// <summary>
		/// Named without a file extension, unlike BACKGROUND_IMAGE.
		/// </summary>
		public const string GAMELOADINGVIEWBACKGROUND = "Underwater_Background";
		public const string AdvertisementBuyOnline = "buy_online_3";
		public const string AdvertisementMainPage = "main_page_3";

		public const string FILLER = "icon.png";


		//Button Images
		public const string ACCOUNT_HISTORY_FILENAME = "btn_account_history.png";
		public const string FEEDBACK_FILENAME = "btn_feedback.png";
		public const string HOW_TO_PLAY_FILENAME = "btn_how_to_play.png";
		public const string LOGOUT_FILENAME = "btn_logout.png";
		public const string PRIZE_TABLE_FILENAME = "btn_prize_table.png";
		public const string RULES_FILENAME = "btn_rules.png";
		public const string TERMS_CONDITIONS_FILENAME = "btn_terms_conditions.png";
		public const string FAQ_FILENAME = "btn_faq.png";
		#endregion

		#region Urls

		/// <summary>
		/// Page keys with a query parameter rather than full addresses; RemotePageEligibleGameURL
		/// carries a fragment instead.
		/// </summary>
		public const string RemotePageHowToPlayURL = "how_to_play_3&p=3";
		public const string RemotePageFaqURL = "faq&p=3";
		public const string RemotePagePrizeTableURL = "prizes_3&p=3";
		public const string RemotePageTermsConditionsURL = "terms_of_use&p=3";
		public const string RemotePageRulesURL = "rules_3&p=3";
		public const string RemotePageEligibleGameURL = "cashword#eligible";
		public const string _MContentPage = "mcontent.html";

		#endregion

		#region Colors

		/// <summary>
		/// Color.FromHex accepts values with or without '#', and three-digit forms such as "FFF"
		/// and "333" expand to six digits.
		/// </summary>
		public static readonly Color ColorPurple = Color.FromHex("AA2DC5");
		#endregion

		#region Thicknesses

		public static readonly Color TextColor = Color.FromHex("603427");
		/// <summary>
		/// DefaultSpacing is a const, so this reads 10 even though it is declared below, giving 10
		/// on all four sides.
		/// </summary>
		public static readonly Thickness DefaultPadding =new Thickness(DefaultSpacing);
		public const double DefaultSpacing = 10;

		#endregion

		#region Inherited sizing sugarcoat

		/// <summary>
		/// Must stay above LoadingViewStyle; a style placed earlier would read 0 here.
		/// </summary>
		public static readonly double LoadingOpacity = 0.75;
		/// <summary>
		/// Device.OnPlatform picks the iOS, Android or Windows Phone value, in that order.
		/// </summary>
		public static readonly string BackButtonText = Device.OnPlatform(" < BACK ", "< BACK", string.Empty);
		public static readonly Color BackgroundColor = Color.FromHex("#FFF");
		public static readonly Color BuyOnlineButtonColor = Color.FromHex("#FFD51D");
		public const double AD_RATIO = 0.23148148148148148;

		#endregion

		#region Menu Colors

		public static readonly Color MenuBackgroundColor = Color.FromHex("#FFF");
		public static readonly Color MenuTextColor = Color.FromHex("333");
		public static readonly Color TopBarColor = Color.FromHex("aa2dc5");

		#endregion

		#region Audio Preferences
		#endregion

		#region Game setup
		/// <summary>
		/// An RGB colour in CocosSharp's byte form, each channel 0 to 255.
		/// </summary>
		public static readonly CCColor3B LettersRemainingLabelColor = new CCColor3B(4, 43, 56);
		public const int SessionsToKeep = 8;

		/// <summary>
		/// Neither const nor readonly, so code elsewhere can change it at run time and every later
		/// reader sees the new value.
		/// </summary>
		public static float CallLetterDimensionSize = 125;
		#endregion

		#region General Messages

		public const string GeneralMessageTitle = "Error";
		public const string GeneralMessageDescription = "We are currently having difficulty connecting to the server. Please try again soon.";
		public const string GeneralMessageButtonText = "Close";
		public const string NetworkConnectionError = "A network error connection has occured.\n\nPlease try again.";
		#endregion

		#region Styles

		/// <summary>
		/// Each style object is built once and shared by every control it is assigned to.
		/// </summary>
		public static readonly Style LoadingViewStyle = new Style(typeof(LoadingView))
		{
			Setters =
			{
				new Setter
				{
					Property = LoadingView.OpacityProperty,
					Value = LoadingOpacity
				}
			}
		};

		/// <summary>
		/// Square corners from radius 0; the font size is looked up once, when this class first
		/// loads.
		/// </summary>
		public static readonly Style MenuButtonStyle = new Style(typeof(ExButton))
		{
			Setters =
			{
				new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = ColorPurple,
				},
				new Setter
				{
					Property = Button.BorderRadiusProperty,
					Value = 0
				},
				new Setter
				{
					Property = Button.FontAttributesProperty,
					Value = FontAttributes.Bold
				},
				new Setter
				{
					Property = Button.FontFamilyProperty,
					Value = "Tahoma"
				},
				new Setter
				{
					Property = Button.FontSizeProperty,
					Value = Device.GetNamedSize(NamedSize.Medium, typeof(ExButton))
				},
				new Setter
				{
					Property = Button.TextColorProperty,
					Value = Color.FromHex("FFF")
				}
			}
		};
		/// <summary>
		/// Matches MenuButtonStyle except for the yellow background and dark grey text.
		/// </summary>
		public static readonly Style MenuAltButtonStyle = new Style(typeof(ExButton))
		{
			Setters =
			{
				new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = BuyOnlineButtonColor,
				},
				new Setter
				{
					Property = Button.BorderRadiusProperty,
					Value = 0
				},
				new Setter
				{
					Property = Button.FontAttributesProperty,
					Value = FontAttributes.Bold
				},
				new Setter
				{
					Property = Button.FontFamilyProperty,
					Value = "Tahoma"
				},
				new Setter
				{
					Property = Button.FontSizeProperty,
					Value = Device.GetNamedSize(NamedSize.Medium, typeof(ExButton))
				},
				new Setter
				{
					Property = Button.TextColorProperty,
					Value = Color.FromHex("#3F3F3F")
				}
			}
		};

		public static readonly Style GeneralPageStyle = new Style(typeof(ExPage))
		{
			Setters =
			{
				new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = BackgroundColor
				}
			}
		};

		public static readonly Style TextNormalStyle = new Style(typeof(Label))
		{
			Setters =
			{
				new Setter
				{
					Property = Label.FontFamilyProperty,
					Value = "Tahoma",
				},
				new Setter
				{
					Property = Label.TextColorProperty,
					Value = Color.Black
				},
			}
		};

		/// <summary>
		/// Same as TextNormalStyle plus bold, but it targets ExLabel instead of Label.
		/// </summary>
		public static readonly Style TextBoldStyle = new Style(typeof(ExLabel))
		{
			Setters =
			{
				new Setter
				{
					Property = Label.FontAttributesProperty,
					Value = FontAttributes.Bold
				},
				new Setter
				{
					Property = Label.FontFamilyProperty,
					Value = "Tahoma",
				},
				new Setter
				{
					Property = Label.TextColorProperty,
					Value = Color.Black
				},
			}
		};

		public static readonly Style GeneralEntryStyle = new Style(typeof(ExEntry))
		{
			Setters =
			{
				new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = Color.White,
				},
				new Setter
				{
					Property = Label.TextColorProperty,
					Value = Color.Black
				},
			}
		};
		#endregion
	}
}
