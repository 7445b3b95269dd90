/*
 * Shared compile-time values: a target screen size, game-object tag names, service identifiers,
 * share texts and links, and a format string for per-level high-score keys. Other code reads them
 * by name, and nothing here runs on its own.
 */
namespace AssemblyCSharp
{
	public class Constants
	{
		/// <summary>
		/// Together with the width this gives a 640 by 480 target, a 4:3 ratio.
		/// </summary>
		public const float TARGET_DEVICE_HEIGHT = 480.0f;
		public const float TARGET_DEVICE_WIDTH = 640.0f;


		public const string GAME_ID_UNITY_ADS = "YOUR_UNITY_ADS_GAME_ID";

		public const string TAG_NEUTRAL = "Neutral";
		public const string TAG_HOSTILE = "Hostile";
		public const string TAG_POWER_UP = "PowerUp";
		public const string TAG_EMPTY = "Empty";

		// how often does radar appear after ad expiry?
		public const int RADAR_AFTER_AD_EXPIRY_DAYS = 1;

		public const string PLAYSTORE_URL = "http://www.game.example/?fb_";

		public const string GAME_NAME = "Slap the Baldy";
		public const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";

		public const string FACEBOOK_POST_IMAGE_URL = 
			"https://lh3.googleusercontent.com/IMAGE_ID=h900";

		public const string FACEBOOK_POST_DESCRIPTION = "Help support indie games like/comment/share to help us create better games.";

		public const string YOUTUBE_TRAILER_URL = 
			"https://www.youtube.com/e/VIDEO_ID?version=3&autohide=1&autoplay=1";

		public const string YOUTUBE_TRAILER_THUMBNAIL = "http://img.youtube.com/vi/VIDEO_ID/0.jpg";

		public const string FACEBOOK_POST_CAPTION = "Join the Slap the Baldy Challenge and fight off the horde of Baldies";

		/// <summary>
		/// The {0} slot takes a level value when passed to string.Format, so level 3 gives
		/// "HighScore_3".
		/// </summary>
		public const string LEVEL_HIGHSCORE = "HighScore_{0}";

		public const string PLAYER = "player";
	}
}
