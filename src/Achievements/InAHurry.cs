/*
 * Fires when a level is completed within Limit seconds, read from the StopWatch as whole seconds:
 * 5 passes, 6 does not.
 */
using UnityEngine;

namespace Achievements
{
	public class InAHurry : AchievementDetector 
	{
		private int Limit = 5;
		
		public InAHurry ()
		{
		}
		
		public override void OnLevelComplete(LevelData levelData)
		{	
			int seconds = Dependencies.Get<StopWatch>().TimeSinceStart;
			
			if (seconds > Limit)
				return;
				
			if (Data.TimesAchieved == 0 || Data.Repeatable)
				Trigger();
		}
	}

}
