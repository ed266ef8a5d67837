/// <summary>
/// The level's phase: tutorial, start screen, play, end screen or None.
/// </summary>
public enum LevelState {
    None,
    ShowingTutorial,
    ShowingLevelStartScreen,
    Playing,
    ShowingLevelEndScreen
}
