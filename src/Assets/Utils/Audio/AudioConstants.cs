namespace Assets.Utils.Audio {
	/// <summary>
	/// Audio constants, magic numbers used when playing audio
	/// </summary>
	public class AudioConstants {

		/* Music */
		public const int BGM_MP       = 0; //Main menu theme
		/// <summary>
		/// Indexes passed to AudioManager: music and effects are numbered separately, so the same
		/// value can name both a music track and an effect.
		/// </summary>
		public const int BGM_IP       = 1; //Initial phase theme
		public const int BGM_AP       = 2; //In-game action phase theme
		public const int BGM_RESULTS  = 3; //Results theme

		/* General */
		public const int SFX_RUN = 0; //Steps on ground

		/* In-game */
		public const int SFX_JUMP              = 1; //Used for bull jump, and jump assist
		/// <summary>
		/// Effect indexes must stay in step with the order of the clips that AudioManager plays.
		/// </summary>
		public const int SFX_TACO_PICKUP       = 2; // Taco pickup
		public const int SFX_SWIPE_RIGHT       = 3; // Power button pointer click
		public const int SFX_POW_METER_MAX     = 4;
		public const int SFX_OBS_DESTROY       = 5;
		public const int SFX_BUTTON_PRESS      = 6; // Buttons (Main menu, Pause, Power and Results)
		public const int SFX_POPUP             = 7; // Pop ups, (Results, Shop, Power Up purchase)
		public const int SFX_BUMP              = 8; // Rock bump
		public const int SFX_BUY               = 9; // Anything bought with Tacos or Energy Drink
		public const int SFX_POWER_PICKUP      = 10;// Not Used
		public const int SFX_TRAMPOLINE_LAND   = 11;// Running into a trampoline
		public const int SFX_TIMER_TICK        = 12;// Fire timer tick
		public const int SFX_LOSE              = 13;// Stop Action Phase (veedz defeat)
		public const int SFX_BULL_1            = 14;// Playing first beat (only if normal dash is on)
		public const int SFX_BULL_2            = 15;// Playing second beat (only if normal dash is off)
		public const int SFX_BULL_STAMPEDE     = 16;// Bull Stampede event
		public const int SFX_MISSION_COMPLETE  = 17;// Mission Complete, when a mission is done
		public const int SFX_GROUND_LAND       = 18;
		public const int SFX_WARNING           = 19; // Warrning posters as well as powerup; power pop up (switch to meter)
		public const int SFX_HAWK              = 20;
		public const int SFX_TUMBLEWEED        = 21;
		public const int SFX_POSTER_DISPLAY    = 22; // Not Used
		public const int SFX_DASH              = 23; // Not Used
		public const int SFX_SEGWAY            = 24;
		public const int SFX_SLOW_OBSTACLE     = 25;
		public const int SFX_TRIP              = 26; // Running into Cactus, Logs, Foes, Rocks, and Holes
		public const int SFX_STAMPEDE_ADD_2    = 27; // Catching up to Veedz (Slot Level - 0,1)
		public const int SFX_STAMPEDE_ADD_3    = 28; // Catching up to Veedz (Slot Level - 2,3)
	}
}
