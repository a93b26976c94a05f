/*
 * Shared constant values: scene names as strings, shop prices for the dash and plus-five powers,
 * the energy drink cost and pack sizes, and an ads timeout. Being const, each value is compiled
 * into the code that uses it.
 */
using UnityEngine;

namespace Assets.MainConstants
{
    public class MainConstants
    {
        public const string SCENE_INTRO = "Intro";
        public const string SCENE_MAIN = "Main";
        public const string SCENE_HUD = "HUD";
        public const string SCENE_SAVE = "Save";
        public const string SCENE_MISSION = "Mission";
        public const string SCENE_TEST_UI = "TestGameUI";
        public const string SCENE_AUDIO = "Audio";
        public const string SCENE_ADS = "Ads";

		public const int PRICE_NORM_DASH = 500;
		public const int PRICE_MEGA_DASH = 1000;
		public const int PRICE_PLUS_FIVE = 2000;
		public const int ENERGY_DRINK_COST = 1;
		public const int NUM_DRINKS_PACK1 = 6;
		public const int NUM_DRINKS_PACK2 = 12;
		public const int NUM_DRINKS_PACK3 = 24;
        public const int ADS_TIMEOUT = 15;
    }
}
