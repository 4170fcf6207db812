/// <summary>
/// Named achievement numbers, used as the index into AchievementManager's achievement ids. Ouch
/// (ten burns on the L16 pipes) is 5, the one number from 0 to 13 no literal uses.
/// </summary>
public enum Achievements
{
	Ouch = 5
}
