/*
 * Models one island as five item slots (Animal, Artifact, Building, Nature and Ship) plus an
 * island level. Items can be read or replaced by slot through the type indexer, or walked in a
 * fixed order through GetEnumerator, which the level-aware damage check relies on. The two damage
 * properties are left out of JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

[Serializable]
public class PlayerIsland : IComparable<PlayerIsland>
{
    [JsonIgnore]
    public bool IsDamaged
    {
        // Checks every slot regardless of its level; a null slot throws NullReferenceException.
        get { return Animal.IsDamaged || Artifact.IsDamaged || Building.IsDamaged || Nature.IsDamaged || Ship.IsDamaged; }
    }

    [JsonIgnore]
    public bool DamagedItemExists
    {
        // Unlike IsDamaged, this ignores items at level 0: a damaged Ship at level 0 makes
        // IsDamaged true but this false.
        get { return IsOneOfTheItemsDamaged(); }
    }

    private bool IsOneOfTheItemsDamaged()
    {
        bool isDamaged = false;

        // foreach works on this because the class has a public GetEnumerator, even though it does
        // not implement IEnumerable.
        foreach (IslandItem item in this)
        {
            if (item.Level > 0 && item.IsDamaged)
            {
                isDamaged = true;
                break;
            }
        }

        return isDamaged;
    }

    public IslandItem Animal;
    public IslandItem Artifact;
    public IslandItem Building;
    public IslandItem Nature;
    public IslandItem Ship;
    
    public int Level;

    public PlayerIsland() { }

    public PlayerIsland(IslandItem animal, IslandItem artifact, IslandItem building, IslandItem nature, IslandItem ship, int level)
    {
        Animal = animal;
        Artifact = artifact;
        Building = building;
        Nature = nature;
        Ship = ship;
        Level = level;
    }

    /// <summary>
    /// Returns -1 for a null other or at the first item that differs, and returns 0 only when all
    /// five items compare equal. It never returns a positive value and ignores Level, so it tests
    /// equality, not order.
    /// </summary>
    public int CompareTo(PlayerIsland other)
    {
        if (other == null)
        {
            return -1;
        }

        // Casts 0 through 4 to IslandItemType and relies on those values matching the indexer's
        // cases; any other value would throw ArgumentOutOfRangeException.
        for (int i = 0; i < 5; i++)
		{
            IslandItemType type = (IslandItemType)i;
            IslandItem item1 = this[type];
            IslandItem item2 = other[type];

            if (item1.CompareTo(item2) != 0)
            {
                return -1;
            }
        }
        
        return 0;
    }

    public override string ToString()
    {
        return string.Format("Island level: {0} Animal:[{1}] Artifact:[{2}] Building:[{3}] Nature:[{4}] Ship:[{5}]", Level, Animal, Artifact, Building, Nature, Ship);
    }

    public IslandItem this[IslandItemType type]
    {
        get
        {
            switch (type)
            {
                case IslandItemType.Artifacts:
                    return Artifact;

                case IslandItemType.Nature:
                    return Nature;

                case IslandItemType.Ships:
                    return Ship;

                case IslandItemType.Building:
                    return Building;

                case IslandItemType.Animals:
                    return Animal;
                    
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
        set
        {
            switch (type)
            {
                case IslandItemType.Artifacts:
                    Artifact = value;
                    break;

                case IslandItemType.Nature:
                    Nature = value;
                    break;

                case IslandItemType.Ships:
                    Ship = value;
                    break;

                case IslandItemType.Building:
                    Building = value;
                    break;

                case IslandItemType.Animals:
                    Animal = value;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }

    public IEnumerator<IslandItem> GetEnumerator()
    {
        yield return Animal;
        yield return Artifact;
        yield return Building;
        yield return Nature;
        yield return Ship;
    }
    
    /// <summary>
    /// Adds up the five item levels and ignores the island Level; items at levels 1, 2, 0, 3 and 4
    /// give 10.
    /// </summary>
    public int GetItemBalance()
    {
        int overallLevel = Animal.Level + Artifact.Level + Building.Level + Nature.Level + Ship.Level;

        return overallLevel;
    }

}
