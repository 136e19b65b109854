/*
 * Base item type read by XmlSerializer; XmlInclude lets the module and weapon subclasses stand in
 * its place.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlInclude(typeof(HealthModule))]
[XmlInclude(typeof(PowerModule))]
[XmlInclude(typeof(DamageModule))]
[XmlInclude(typeof(SpeedModule))]
[XmlInclude(typeof(AttackSpeedModule))]
[XmlInclude(typeof(Weapon))]
public class Item
{
    public int Id;
    [XmlIgnore]
    public Sprite Sprite;
    public string Name;
    public string Link;
    public string Description;
    public bool Stackable;
    public bool Usable;

    public Item()
    {
    }

    public void Initialize()
    {
        // Sprite is skipped by XML, so Initialize loads it from Resources at Items/ plus Link.
        Sprite = Resources.Load<Sprite>("Items/" + Link);
    }
}
