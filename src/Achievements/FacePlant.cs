/*
 * While the achievement is still earnable, it subscribes to the scene's FacePlantTrigger at level
 * start; otherwise it disables that trigger. The handler unsubscribes before firing, so it fires
 * at most once per level.
 */
using UnityEngine;

namespace Achievements
{
	public class FacePlant : AchievementDetector 
	{
		private FacePlantTrigger facePlantTrigger;

		public FacePlant ()
		{
		}

		public override void OnLevelStart (LevelData levelData)
		{
			if (Data.TimesAchieved == 0 || Data.Repeatable)
			{
				facePlantTrigger = Dependencies.Get<FacePlantTrigger>();
				facePlantTrigger.Trigger += OnFacePlantTrigger;
			}
			else
			{
				Dependencies.Get<FacePlantTrigger>().enabled = false;
			}
		}
		
		void OnFacePlantTrigger ()
		{
			facePlantTrigger.Trigger -= OnFacePlantTrigger;
			Trigger();
		}
	}

}
