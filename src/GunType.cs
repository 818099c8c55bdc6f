/// <summary>
/// Firing styles of the level guns (BaseGun).
/// </summary>
public enum GunType
{
    Pistol,
    AutoRifle,
    SubmachineRifle,
    SniperRifle,
    SniperAutoRifle,
    GrenadeLauncher,
    RocketLauncher
}
