/// <summary>
/// The discs that levels give; None for a level that gives none.
/// </summary>
public enum FrisbeeReferenceId {
    None,
    HorseShoe,
    Pirate,
    Snowflake
}
