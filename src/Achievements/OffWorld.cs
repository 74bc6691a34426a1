/*
 * Fires when the player's world Y position drops below -30, at most once per level because
 * hasTriggered resets at each level start. The player is looked up only while the achievement is
 * still earnable.
 */
using UnityEngine;

namespace Achievements
{
	public class OffWorld : AchievementDetector 
	{
		private Player player;
		private bool hasTriggered = false;
		
		private float levelMinimumYPos = -30;
		
		public OffWorld ()
		{
		}
		
		public override void OnLevelStart (LevelData levelData)
		{
			hasTriggered = false;
			
			if (Data.TimesAchieved == 0 || Data.Repeatable)
				player = Dependencies.Get<Player>();
		}
		
		public override void Update ()
		{
			if (player != null && !hasTriggered)
			{
				if (player.transform.position.y < levelMinimumYPos)
				{
					Trigger();
					hasTriggered = true;
				}
			}
		}
	}
}
