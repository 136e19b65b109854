/// <summary>
/// Condition kinds a target can have: none, slow or burn.
/// </summary>
public enum EConditionType
{
    None,
    Slow,
    Burn

}
