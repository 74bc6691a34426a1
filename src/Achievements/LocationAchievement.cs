/*
 * At level start it binds to the scene's LocationAchievementBehaviour only if one exists and its
 * AchievementID matches this detector's Id. Several detectors share this class, so the handler
 * checks the id again before it unsubscribes and fires.
 */
using UnityEngine;

namespace Achievements
{
	public class LocationAchievement : AchievementDetector 
	{
		private LocationAchievementBehaviour behaviour;
		
		public LocationAchievement ()
		{
		}

		public override void OnLevelStart (LevelData levelData)
		{
			behaviour = Dependencies.Get<LocationAchievementBehaviour>(true);
			
			if (behaviour == null)
				return;
			
			if (behaviour.AchievementID != Data.Id)
				return;
			
			if (Data.TimesAchieved == 0 || Data.Repeatable)
				behaviour.Trigger += OnBehaviourTrigger;
			else
				behaviour.enabled = false;
		}
		
		void OnBehaviourTrigger (AchievementData.ID id)
		{
			if (id != Data.Id)
				return;
			
			behaviour.Trigger -= OnBehaviourTrigger;
			
			Trigger();
		}
	}
}
