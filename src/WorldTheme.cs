public enum WorldTheme {
    /// <summary>
    /// Each Bonus theme sits four after its normal theme, e.g. Western 1 and BonusWestern 5.
    /// </summary>
    Leisure,
    Western,
    Pirate,
    Snow,
    BonusLeisure,
    BonusWestern,
    BonusPirate,
    BonusSnow
}
