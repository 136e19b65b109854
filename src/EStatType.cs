/// <summary>
/// Stat kinds read from the player, e.g. AttackSpeed for skill cooldowns.
/// </summary>
public enum EStatType
{
    Health,
    Power,
    Damage,
    AttackSpeed,
    Speed
}
