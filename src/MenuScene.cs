/// <summary>
/// Which screen the menu is set to; level selection switches it as the player moves.
/// </summary>
public enum MenuScene {
    OFF,
    MainMenu,
    InGame,
    LevelSelect,
    EpisodeSelect,
    Achievements
}
