/*
 * Holds the scene object names that GameScreenUIManager passes to GameObject.Find to bind its four
 * HUD text fields.
 */
using UnityEngine;

namespace Assets.Utils.GameScreenUIConstants{
	public class GameScreenUIConstants {
		public const string NAME_UI_TEXT_DISTANCE_RAN = "txt_distanceRan";
		public const string NAME_UI_TEXT_TACOS_ACQUIRED = "txt_tacosAllAcquired";
		public const string NAME_UI_TEXT_TACORUSH = "txt_tacoRush";
		public const string NAME_UI_TEXT_SCORE = "txt_score";
	}
}
