/// <summary>
/// Ordered from worst to best, so medals compare with &gt; and &lt;.
/// </summary>
public enum Medal {
    None,
    Bronze,
    Silver,
    Gold
}
