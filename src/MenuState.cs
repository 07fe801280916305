/// <summary>
/// Four menu states; InActive, the first, is the enum's default value.
/// </summary>
public enum MenuState {
    InActive,
    PauseMenu,
    GameWin,
    Tutorial
}
