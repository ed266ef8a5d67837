/// <summary>
/// The stats box's views, passed to init; Stars is the only value.
/// </summary>
public enum StatsBox2DView {
    Stars
}
