/*
 * Registers itself in Dependencies and fires when a player tip-over is reported to it.
 */
using UnityEngine;

namespace Achievements
{
	public class Clumsy : AchievementDetector 
	{
		public Clumsy ()
		{
			Dependencies.Set<Clumsy>(this);
		}
		
		public void OnTipOver(Player player)
		{
			if (Data.TimesAchieved == 0 || Data.Repeatable)
				Trigger();
		}
	}

}
