public enum WorldType {
    /// <summary>
    /// Normal is 0, the default.
    /// </summary>
    Normal,
    Bonus
}
