/*
 * Keeps the achievement list, restores saved progress into it and builds one detector per entry.
 * It forwards level events to the detectors, and on each success it reports to Social, queues a
 * HUD pop-up and saves. Detectors hold the same AchievementData instances the manager saves, so
 * their changes reach disk through SaveToDisk. Awake needs Persistent and LevelConfig already
 * registered in Dependencies. Most detectors act only when OnLevelStart and OnLevelComplete are
 * called.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Achievements
{
	/// <summary>
	/// One achievement's configured fields plus its progress; only Id, TimesAchieved and
	/// ProgressPercent round-trip through ToString and SetFromString.
	/// </summary>
	[Serializable]
	public class AchievementData
	{
		/// <summary>
		/// Saved by integer value, so reordering or inserting members makes saved data land on
		/// other achievements.
		/// </summary>
		public enum ID
		{
			FacePlant = 0,
			LevelsABronze,
			LevelsASilver,
			LevelsAGold,
			Swimmer,
			OffWorld,
			AllLevels,
			AllLevelsGold,
			Progress,
			Clumsy,
			InAHurry,
			SpeedFreak,
			FindTheBunny,
			FindTheKoala,
			FindThePallet,
			FindTheGiraffe
		}
		
		public ID	Id;
		public int	ScoreValue;
		public string	Name;
		public string	Description;
		public bool		Repeatable;
		
		public int		TimesAchieved;
		public float	ProgressPercent;
		
		/// <summary>
		/// Parses the saved form "id,times,progress" and skips index 0 because the caller has
		/// already matched the id; for example "4,1,0" sets TimesAchieved 1 and ProgressPercent 0.
		/// </summary>
		public void SetFromString(string data)
		{
			string[] split = data.Split(',');
			int i = 1; // first is the id
			
			TimesAchieved 	= Convert.ToInt32(split[i++]);
			ProgressPercent	= (float)Convert.ToDouble(split[i++], System.Globalization.CultureInfo.InvariantCulture);
		}
		
		public override string ToString()
		{
			return ((int)Id).ToString() + "," +
				Convert.ToString(TimesAchieved) + "," +
					Convert.ToString(ProgressPercent, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public abstract class AchievementDetector
	{
		public AchievementData	Data;
		
		public virtual void Init() {}
		public virtual void OnLevelStart(LevelData levelData)		{}
		public virtual void OnLevelComplete(LevelData levelData)	{}
		public virtual void Update()					{}
		
		/// <summary>
		/// Counts every trigger but reports only the first one, or every one when Repeatable. Later
		/// counts of a non-repeatable achievement are not reported and reach disk only with the
		/// next save.
		/// </summary>
		public void Trigger()
		{
			Data.TimesAchieved++;
			
			if (Data.TimesAchieved == 1 || Data.Repeatable)
			{
				Dependencies.Get<AchievementsManager>().Achieved(this);
			}
		}
	}

	public class AchievementsManager : MonoBehaviour
	{
		public GameObject AchievedPrefab;
		
		public List<AchievementData>	AchievementConf;
		
		private List<AchievementDetector>	achievements = new List<AchievementDetector>();
		private List<AchievementData>		popupQueue	 = new List<AchievementData>();
		
		private float timeUntilPopup;
		public	float PopupDelay = 1.5f;
		
		void Awake ()
		{
			Dependencies.Set<AchievementsManager>(this);
			
			List<string> savedAchievementData = Dependencies.Get<Persistent>().GetAchievements();	
			int numLevels = Dependencies.Get<LevelConfig>().NumLevels;
			
			// For each configured entry, the first non-empty saved string with the same id
			// overwrites its progress; entries with no saved data keep their inspector values.
			foreach(AchievementData data in AchievementConf)
			{
				foreach(string str in savedAchievementData)
				{
					if (str.Length == 0)
						continue;
					
					AchievementData.ID id = (AchievementData.ID)Convert.ToInt32(str.Split(',')[0]);
					if (id == data.Id)
					{
						data.SetFromString(str);
						break;
					}
				}


				// Maps each id to a detector. All four Find ids share LocationAchievement, which
				// tells them apart by Data.Id, and Progress uses CompleteLevel with no medal
				// requirement and a target of 2 levels.
				AchievementDetector behaviour = null;
				
				if (data.Id == AchievementData.ID.FacePlant)
					behaviour = new FacePlant();
				else if (data.Id == AchievementData.ID.Swimmer)
					behaviour = new Swimmer();
				else if (data.Id == AchievementData.ID.OffWorld)
					behaviour = new OffWorld();
				else if (data.Id == AchievementData.ID.LevelsABronze)
					behaviour = new CompleteLevel(LevelData.Medal.Bronze, 10);
				else if (data.Id == AchievementData.ID.LevelsASilver)
					behaviour = new CompleteLevel(LevelData.Medal.Silver, 10);
				else if (data.Id == AchievementData.ID.LevelsAGold)
					behaviour = new CompleteLevel(LevelData.Medal.Gold, 10);
				else if (data.Id == AchievementData.ID.AllLevels)
					behaviour = new CompleteLevel(LevelData.Medal.None, numLevels);
				else if (data.Id == AchievementData.ID.AllLevelsGold)
					behaviour = new CompleteLevel(LevelData.Medal.Gold, numLevels);
				else if (data.Id == AchievementData.ID.Progress)
					behaviour = new CompleteLevel(LevelData.Medal.None, 2);
				else if (data.Id == AchievementData.ID.Clumsy)
					behaviour = new Clumsy();
				else if (data.Id == AchievementData.ID.SpeedFreak)
					behaviour = new SpeedFreak();
				else if (data.Id == AchievementData.ID.InAHurry)
					behaviour = new InAHurry();
				else if (data.Id == AchievementData.ID.FindTheBunny)
					behaviour = new LocationAchievement();
				else if (data.Id == AchievementData.ID.FindTheGiraffe)
					behaviour = new LocationAchievement();
				else if (data.Id == AchievementData.ID.FindTheKoala)
					behaviour = new LocationAchievement();
				else if (data.Id == AchievementData.ID.FindThePallet)
					behaviour = new LocationAchievement();
				else
				{
					// An id without a detector keeps its data and is still saved, but nothing can
					// trigger it.
					Debug.LogWarning("ERROR missing achievement detector! " + data.Id);
					continue;
				}
				
				behaviour.Data = data;
				
				behaviour.Init();
				
				achievements.Add(behaviour);
			}
		}
		
		public AchievementData GetAchievement(AchievementData.ID id)
		{
			foreach(AchievementData achievement in AchievementConf)
			{
				if (achievement.Id == id)
					return achievement;
			}
			
			return null;
		}
		
		public void OnLevelStart()
		{
			LevelData levelData = Dependencies.Get<LevelConfig>().CurrentLevel;
			
			foreach(AchievementDetector detector in achievements)
			{
				detector.OnLevelStart(levelData);
			}
		}
		
		
		
		public void OnLevelComplete()
		{
			LevelData levelData = Dependencies.Get<LevelConfig>().CurrentLevel;
			
			foreach(AchievementDetector detector in achievements)
			{
				detector.OnLevelComplete(levelData);
			}
		}
		
		/// <summary>
		/// Swimmer has no logic of its own, so it is triggered here on every water failure and
		/// Trigger decides whether that counts.
		/// </summary>
		public void OnFailCollider(FailCollider.FailType colliderFailType)
		{
			if (colliderFailType == FailCollider.FailType.Water)
			{
				foreach(AchievementDetector detector in achievements)
				{
					if (detector is Swimmer)
						detector.Trigger();
				}
			}
		}

		/// <summary>
		/// Reached from Trigger. It reports 100 percent under the id name prefixed with "grp.",
		/// queues the pop-up and saves at once.
		/// </summary>
		public void Achieved(AchievementDetector detector)
		{
			Debug.Log("Achieved : " + detector.Data.Id);

			UnityTracking.LogAchievement(detector.Data.Name, detector.Data.TimesAchieved);

			if (Social.localUser.authenticated)
			{
				Social.ReportProgress("grp." + detector.Data.Id.ToString(), 100, (bool success) => {
					Debug.Log("Achivement " + detector.Data.Id + " logged to social, success: " + success);
				});
			}

			// update display
			popupQueue.Add(detector.Data);

			SaveToDisk ();
		}
		
		void Update ()
		{
			foreach(AchievementDetector detector in achievements)
			{
				detector.Update();
			}
			
			// The timer keeps falling while the queue is empty, so a new pop-up shows on the next
			// frame and later queued ones follow PopupDelay apart; three unlocks in one frame show
			// at 0, 1.5 and 3.0 seconds.
			timeUntilPopup -= Time.deltaTime;
			
			if (Application.isEditor && Input.GetKeyDown(KeyCode.B))
			{
				Achieved(achievements[0]);
			}
			
			if (timeUntilPopup <= 0.0f && popupQueue.Count > 0)
			{
				timeUntilPopup = PopupDelay;
				
				AchievementData data = popupQueue[0];
				
				popupQueue.RemoveAt(0);

				// Text pop-up
				GameObject go = (GameObject)Instantiate(AchievedPrefab);
				
				go.transform.FindChild("AchiName").gameObject.GetComponent<TextMesh>().text = data.Name;
				// Parenting happens before the local values are set so that position, rotation and
				// scale are relative to the HUD container; the prefab needs a child named
				// AchiName.
				go.transform.parent = Dependencies.Get<HUD>().HUDContainer;
				
				go.transform.localPosition = new Vector3(0.0f, -0.85f, 0.3f);
				go.transform.localRotation = Quaternion.Euler(0, 0, 0);
				go.transform.localScale = Vector3.one * 0.65f;
			}
		}
		
		void OnApplicationQuit ()
		{
			SaveToDisk ();
		}
		
		/// <summary>
		/// Saves only when the app is being paused, not when it resumes.
		/// </summary>
		void OnApplicationPause (bool pauseStatus)
		{
			if (pauseStatus == true)
			{
				SaveToDisk ();
			}
		}
		
		/// <summary>
		/// Writes every configured entry in list order, changed or not, then flushes Persistent.
		/// </summary>
		private void SaveToDisk ()
		{
			List<string> saveData = new List<string>();
			
			foreach(AchievementData data in AchievementConf)
			{
				saveData.Add(data.ToString());
			}
			
			Dependencies.Get<Persistent>().SetAchievements(saveData);
			Dependencies.Get<Persistent>().Save();
		}
	}
}
