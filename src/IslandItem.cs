/*
 * Describes one item by its level and damaged flag, marked Serializable, and orders items by level
 * first and damage second.
 */
using System;


[Serializable]
public class IslandItem : IComparable<IslandItem>
{	
	public bool IsDamaged;
	public int Level;
	public IslandItem()
	{
	}

    public IslandItem(bool isDamaged, int level)
    {
        IsDamaged = isDamaged;
        Level = level;
    }

    /// <summary>
    /// A higher Level sorts later, and at an equal Level an undamaged item comes first because
    /// false.CompareTo(true) is -1, so (false,3) sorts before (true,3); other must not be null.
    /// </summary>
    public int CompareTo(IslandItem other)
    {
        if (other.Level == Level && other.IsDamaged == IsDamaged)
        {
            return 0;
        }

        if (other.Level != Level)
        {
            return Level.CompareTo(other.Level);
        }

        return IsDamaged.CompareTo(other.IsDamaged);
    }

    public override string ToString()
    {
        return string.Format("IsDamaged: {0} Level: {1}", IsDamaged, Level); 
    }
}
