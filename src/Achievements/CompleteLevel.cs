/*
 * On each level completion it recomputes progress toward finishing numLevels levels at medalReq or
 * better. It reports partial progress to Social and triggers when progress is full. Progress moves
 * only when the medal qualifies and Persistent reports the last time as a record.
 */
using UnityEngine;

namespace Achievements
{
	public class CompleteLevel : AchievementDetector 
	{
		private LevelData.Medal medalReq;
		private int				numLevels;

		public CompleteLevel(LevelData.Medal medalReq, int numLevels)
		{
			this.medalReq	= medalReq;
			this.numLevels	= numLevels;
		}

		public override void OnLevelComplete (LevelData levelData)
		{
			if (Data.TimesAchieved > 0 && !Data.Repeatable)
				return;

			LevelData.Medal medal = levelData.GetMedal(Dependencies.Get<StopWatch>().TimeSinceStart);
			
			// "(int)medal" - By using this ordering of enums, ie. None < Bronze, then 
			// we can use os comparison on them, @see LevelData.Medal
			if ((int)medal >= (int)medalReq)
			{
				if (Dependencies.Get<Persistent>().IsRecord(levelData.SceneName, Dependencies.Get<Persistent>().LastLevelTime))
				{
					
					int numLevelsCompleted = Dependencies.Get<Persistent>().LevelsCompletedWithMedal(medalReq);
					
					// With medalReq Gold, numLevels 10 and 7 gold levels, this gives 0.7001,
					// reported as 70.01 percent; 10 levels gives 1.0001, clamped to 1, so progress
					// resets to 0 and the achievement fires.
					Data.ProgressPercent = (float)numLevelsCompleted / (float)numLevels + 0.0001f;
					
					Data.ProgressPercent = Mathf.Clamp01(Data.ProgressPercent);
					
					if (Data.ProgressPercent >= 1.0f)
					{
						Data.ProgressPercent = 0.0f;
						Trigger();
					}
					else
					{
						if (Social.localUser.authenticated)
						{
							Social.ReportProgress("grp." + Data.Id.ToString(), Data.ProgressPercent*100.0d, (bool success) => {
								Debug.Log("Achivement " + Data.Id + " partial logged to social, success: " + success);
							});
						}
					}
				}
			}
		}
	}

}
