/// <summary>
/// Firing styles of the test rig gun (BaseGunTest).
/// </summary>
public enum GunType2
{
    Pistol,
    AutoRifle,
    SniperRifle,
    SniperAutoRifle
}
