/*
 * Fires when the player's squared velocity passes 0.4 of MaxVelocity squared. With MaxVelocity 10
 * the limit is 40, so speed must exceed about 6.32, which is roughly 63 percent of maximum.
 */
using UnityEngine;


namespace Achievements
{
	public class SpeedFreak : AchievementDetector 
	{
		private Player player;
		
		public SpeedFreak ()
		{
		}

		public override void OnLevelStart (LevelData levelData)
		{
			if (Data.TimesAchieved == 0 || Data.Repeatable)
				player = Dependencies.Get<Player>();
			else
				player = null;
		}
		
		public override void Update ()
		{
			if (player == null)
				return;
			
			float requirement = player.MaxVelocity * player.MaxVelocity;
			requirement *= 0.4f; // 40%
			
			if (player.Velocity.sqrMagnitude > requirement)
			{
				Trigger();
				player = null;
			}
		}
	}
}
