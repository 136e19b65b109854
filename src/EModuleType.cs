/// <summary>
/// Module types; CharacterPanel uses each value as a module slot index.
/// </summary>
public enum EModuleType
{
    Power,
    Health,
    AttackSpeed,
    Damage,
    Speed
}
