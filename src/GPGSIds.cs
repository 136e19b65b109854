/// <summary>
/// String constants, one per Play Games entry, naming eighteen achievements and one power
/// leaderboard. Each constant name is the lowercase achievement or leaderboard name with an
/// achievement_ or leaderboard_ prefix, and its value is the ID string that Play Games calls
/// expect. Code that unlocks an achievement or posts a score refers to these constants, so a
/// renamed or added entry has to be kept in step with the IDs configured for the game.
/// </summary>
public static class GPGSIds
{
    public const string achievement_im_a_jedi = "ACHIEVEMENT_ID_IM_A_JEDI";
    public const string achievement_desert_village = "ACHIEVEMENT_ID_DESERT_VILLAGE";
    public const string achievement_dwarf_camp = "ACHIEVEMENT_ID_DWARF_CAMP";
    public const string achievement_power_is_underrated = "ACHIEVEMENT_ID_POWER_IS_UNDERRATED";
    public const string achievement_you_dont_know_your_true_power = "ACHIEVEMENT_ID_YOU_DONT_KNOW_YOUR_TRUE_POWER";
    public const string achievement_i_got_balls = "ACHIEVEMENT_ID_I_GOT_BALLS";
    public const string achievement_the_tent = "ACHIEVEMENT_ID_THE_TENT";
    public const string achievement_ruins = "ACHIEVEMENT_ID_RUINS";
    public const string achievement_unstoppable = "ACHIEVEMENT_ID_UNSTOPPABLE";
    public const string leaderboard_power = "LEADERBOARD_ID_POWER";
    public const string achievement_do_you_feel_it = "ACHIEVEMENT_ID_DO_YOU_FEEL_IT";
    public const string achievement_open_the_gate = "ACHIEVEMENT_ID_OPEN_THE_GATE";
    public const string achievement_oasis = "ACHIEVEMENT_ID_OASIS";
    public const string achievement_dwarf_castle = "ACHIEVEMENT_ID_DWARF_CASTLE";
    public const string achievement_get_that_power = "ACHIEVEMENT_ID_GET_THAT_POWER";
    public const string achievement_the_pyramid = "ACHIEVEMENT_ID_THE_PYRAMID";
    public const string achievement_a_pharaoh_is_a_king_right = "ACHIEVEMENT_ID_A_PHARAOH_IS_A_KING_RIGHT";
    public const string achievement_the_cave = "ACHIEVEMENT_ID_THE_CAVE";
    public const string achievement_am_i_a_king_yet = "ACHIEVEMENT_ID_AM_I_A_KING_YET";
}
