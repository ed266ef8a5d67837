/// <summary>
/// How the player steers; read from PlayerPrefs, where 0 is Tilt.
/// </summary>
public enum ControlScheme {
    Tilt,
    Tap
}
