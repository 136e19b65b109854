/*
 * Modules are items tied to one stat. Each subclass constructor fixes its EStatType, its Value and
 * its EModuleType: Health 20, AttackSpeed and Speed 5, Damage and Power 1.
 */
using UnityEngine;

public class AttackSpeedModule : Module
{
    public AttackSpeedModule()
    {
        Stat = EStatType.AttackSpeed;
        Value = 5;
        Type = EModuleType.AttackSpeed;
    }
}

public class DamageModule : Module
{
    public DamageModule()
    {
        Stat = EStatType.Damage;
        Value = 1;
        Type = EModuleType.Damage;
    }
}

public class HealthModule : Module
{
    public HealthModule()
    {
        Stat = EStatType.Health;
        Value = 20;
        Type = EModuleType.Health;
    }
}

/// <summary>
/// XmlSerializer runs the parameterless constructor first, so these defaults stay unless the XML
/// supplies its own values.
/// </summary>
public class Module : Item
{
    public EStatType Stat;
    public int Value;
    public EModuleType Type;
}

public class PowerModule : Module
{
    public PowerModule()
    {
        Stat = EStatType.Power;
        Value = 1;
        Type = EModuleType.Power;
    }
}

public class SpeedModule : Module
{
    public SpeedModule()
    {
        Stat = EStatType.Speed;
        Value = 5;
        Type = EModuleType.Speed;
    }
}
