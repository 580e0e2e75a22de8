/// <summary>
/// Static, writable configuration: app token, scene names and a minimum score.
/// </summary>
public class Settings {
    public static string APP_TOKEN="YOUR_APP_TOKEN";
    public static string MAIN_SCENE="menu";
    public static string GAME_SCENE="game";
    public static int MIN_SCORE = 1;
}
