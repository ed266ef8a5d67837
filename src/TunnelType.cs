/// <summary>
/// Two kinds of tunnel, Loop and PowerCurve, numbered 0 and 1.
/// </summary>
public enum TunnelType {
    Loop,
    PowerCurve
}
