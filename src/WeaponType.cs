/// <summary>
/// The weapons, named as their classes and as the rocket table's AttackType column. WeaponData's
/// arrays are indexed by this value, so the order must stay as it is.
/// </summary>
public enum WeaponType
{
    WideGun,
    MachineGun,
    PulseField,
    AutoEnergy,
    WideGun2,
    MachineGun2,
    None
}
