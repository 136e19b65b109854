/// <summary>
/// An Item subtype; Inventory lets only Weapons be dropped into a WeaponSlot.
/// </summary>
public class Weapon : Item
{
}
