/*
 * Builds a levelled stat from JSON whose "levels" list gives each level's upper bound. Each level
 * starts where the previous one ended, the first at MinValue. AddPoints raises the value, capped
 * at the last bound. It moves CurrentLevel to the level that holds the value, firing
 * NewLevelWasReached when that level changes.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Base;
using Assets.Scripts.Tools.WorkWithFiles;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Models.PlayerStats
{
	public class StatLevel
	{
		public int LevelId;
		public float MinPointsValue;
		public float MaxPointsValue;
		public float PointsCount;

		/// <summary>
		/// The lower bound is exclusive and the upper bound inclusive, so with ranges (0,10] and
		/// (10,30], a value of 10 is in the first level.
		/// </summary>
		public bool IsValueInLevel(float pointsValue)
		{
			if (pointsValue > MinPointsValue && pointsValue <= MaxPointsValue)
			{
				return true;
			}
			return false;
		}
	}

	public class PlayerStatUpgradable
	{
		public string StatName;
		public string StatNameLocalized;
		public string StatIcon;
		public float MinValue;
		public float MaxValue;
		public float DefaultValue;
		public float CurrentValue;
		public StatLevel CurrentLevel;
		public List<StatLevel> LevelsData;
		public Action<PlayerStatUpgradable> NewLevelWasReached;

		public void Initialize(JSONObject statJson)
		{
			StatName = statJson["name"].str;
			StatNameLocalized = statJson["localized_name"].str;
			StatIcon = statJson["icon"].str;
			MinValue = statJson["min_value"].n;
			DefaultValue = statJson["default_value"].n;
			LevelsData = new List<StatLevel>();
			// With MinValue 0 and levels [10, 30, 60] this builds (0,10], (10,30] and (30,60]. It
			// sets MaxValue to 60 and CurrentLevel to the first level. With an empty list,
			// CurrentLevel stays null and MaxValue stays unset.
			var levels = MyJsonHelper.GetListFloatField(statJson, "levels");
			float minValue = MinValue;
			for (int i = 0; i < levels.Count; i++)
			{
				var level = new StatLevel();
				level.LevelId = i;
				level.MinPointsValue = minValue;
				level.MaxPointsValue = levels[i];
				level.PointsCount = level.MaxPointsValue - level.MinPointsValue;
				LevelsData.Add(level);
				minValue = levels[i];
				if (i == 0)
				{
					CurrentLevel = level;
				}
				MaxValue = levels[i];
			}
			CurrentValue = DefaultValue;
		}

		public void AddPoints(float points)
		{
			CurrentValue += points;
			if (CurrentValue > MaxValue)
			{
				CurrentValue = MaxValue;
			}
			// The first matching level wins. A value no level holds, such as exactly MinValue,
			// leaves CurrentLevel unchanged.
			foreach (var statLevel in LevelsData)
			{
				if (statLevel.IsValueInLevel(CurrentValue))
				{
					if (CurrentLevel != statLevel)
					{
						CurrentLevel = statLevel;
						SendNewLevelEvent();
					}
					return;
				}
			}
		}

		public float GetProgressToNextLevel()
		{
			// Fraction of the current level done: a value of 20 in (10,30] gives (20-10)/20 = 0.5.
			return (CurrentValue - CurrentLevel.MinPointsValue) / CurrentLevel.PointsCount;
		}

		public float GetProgressToMax()
		{
			// Fraction of the whole range: a value of 30 with range 0 to 60 gives 0.5.
			return (CurrentValue - MinValue) / (MaxValue - MinValue);
		}

		void SendNewLevelEvent()
		{
			if (NewLevelWasReached != null)
			{
				NewLevelWasReached(this);
			}
		}
	}
}
