/// <summary>
/// In the order of the upgrade names, StringID.UPGRADE_STAR_MAGNET_NAME to UPGRADE_XP_BOOST_NAME.
/// </summary>
public enum UpgradeReferenceId {
    StarMagnet,
    RandomSpawn,
    XPBoost
}
