/*
 * Has no detection of its own; AchievementsManager triggers it on water failures.
 */
using UnityEngine;

namespace Achievements
{
	public class Swimmer : AchievementDetector 
	{
		public Swimmer ()
		{
		}

	}

}
