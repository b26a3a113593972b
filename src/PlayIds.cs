/// <summary>
/// Holds the achievement and leaderboard id strings that PlayServicesScript passes to
/// Social.ReportProgress and Social.ReportScore, with one constant for each team and kind of entry.
/// </summary>
public static class PlayIds {
	    /// <summary>
	    /// The trailing comment numbers do not match the team numbers used in the
	    /// PlayServicesScript switches, so pair ids with teams by name, not by position.
	    /// </summary>
	    public const string achievement_argentina = "YOUR_ACHIEVEMENT_ARGENTINA_ID";         // 0
	    /// <summary>
	    /// Because these are const, each value is copied into the calling code at compile time, so
	    /// any assembly that uses these ids must be rebuilt after a value changes.
	    /// </summary>
	    public const string leaderboard_uruguay = "YOUR_LEADERBOARD_URUGUAY_ID";         // 1
	    public const string achievement_brazil = "YOUR_ACHIEVEMENT_BRAZIL_ID";         // 2
	    public const string leaderboard_brazil = "YOUR_LEADERBOARD_BRAZIL_ID";         // 3
	    public const string achievement_portugal = "YOUR_ACHIEVEMENT_PORTUGAL_ID";         // 4
	    public const string leaderboard_spain = "YOUR_LEADERBOARD_SPAIN_ID";         // 5
	    public const string achievement_netherlands = "YOUR_ACHIEVEMENT_NETHERLANDS_ID";         // 6
	    public const string achievement_uruguay = "YOUR_ACHIEVEMENT_URUGUAY_ID";         // 7
	    /// <summary>
	    /// Romania has a leaderboard but no achievement constant; this matches submitAchievement
	    /// having no case for team 1 while submitScore reports team 1 to this id.
	    /// </summary>
	    public const string leaderboard_romania = "YOUR_LEADERBOARD_ROMANIA_ID";         // 8
	    public const string leaderboard_italy = "YOUR_LEADERBOARD_ITALY_ID";         // 9
	    public const string achievement_spain = "YOUR_ACHIEVEMENT_SPAIN_ID";         // 10
	    public const string achievement_croatia = "YOUR_ACHIEVEMENT_CROATIA_ID";         // 11
	    public const string leaderboard_portugal = "YOUR_LEADERBOARD_PORTUGAL_ID";         // 12
	    public const string achievement_france = "YOUR_ACHIEVEMENT_FRANCE_ID";         // 13
	    public const string leaderboard_france = "YOUR_LEADERBOARD_FRANCE_ID";         // 14
	    public const string achievement_italy = "YOUR_ACHIEVEMENT_ITALY_ID";         // 15
	    public const string achievement_germany = "YOUR_ACHIEVEMENT_GERMANY_ID";         // 16
	    public const string achievement_colombia = "YOUR_ACHIEVEMENT_COLOMBIA_ID";         // 17
	    public const string leaderboard_croatia = "YOUR_LEADERBOARD_CROATIA_ID";         // 18
	    public const string achievement_chile = "YOUR_ACHIEVEMENT_CHILE_ID";         // 19
	    public const string leaderboard_netherlands = "YOUR_LEADERBOARD_NETHERLANDS_ID";         // 20
	    public const string achievement_england = "YOUR_ACHIEVEMENT_ENGLAND_ID";         // 21
	    public const string leaderboard_england = "YOUR_LEADERBOARD_ENGLAND_ID";         // 22
	    public const string leaderboard_colombia = "YOUR_LEADERBOARD_COLOMBIA_ID";         // 23
	    public const string leaderboard_argentina = "YOUR_LEADERBOARD_ARGENTINA_ID";         // 24
	    public const string leaderboard_chile = "YOUR_LEADERBOARD_CHILE_ID";         // 25
	    public const string leaderboard_germany = "YOUR_LEADERBOARD_GERMANY_ID";         // 26
}
