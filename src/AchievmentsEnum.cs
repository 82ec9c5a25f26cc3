/*
 * Declares two achievement enums: one with per-level, kill, weapon and general milestones that
 * ends in a count entry, and one with the two challenge achievements.
 */
namespace Damaged
{
	public enum AchievmentsEnum
	{
		ACHIEVEMENT_Level1Completed,
		ACHIEVEMENT_Level2Completed,
		ACHIEVEMENT_Level3Completed,
		ACHIEVEMENT_Level4Completed,
		ACHIEVEMENT_Level5Completed,
		ACHIEVEMENT_Level6Completed,
		ACHIEVEMENT_MultiKiller1X,
		ACHIEVEMENT_MultiKiller5X,
		ACHIEVEMENT_LockAndLoad,
		ACHIEVEMENT_WeaponFanatic,
		ACHIEVEMENT_LookedAtCredits,
		ACHIEVEMENT_2StarGeneral,
		ACHIEVEMENT_3StarGeneral,
		ACHIEVEMENT_RubRobot,
		ACHIEVEMENT_JustLikeDoom,
		ACHIEVEMENT_BringItOn,
		ACHIEVEMENT_BringItOn2,
		ACHIEVEMENT_BringItOn3,
		/// <summary>
		/// Equals the number of entries above it, 18, because enum values start at zero and rise by
		/// one.
		/// </summary>
		ACHIEVEMENT_COUNT
	}

	/// <summary>
	/// Challenge achievements handed to GameStats.reportAchievement.
	/// </summary>
	public enum Achievement
	{
		completeAChallenge,
		completeAllChallenges
	}
}
