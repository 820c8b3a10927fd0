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

    public int CompareTo(IslandItem other)
    {
        if (other.Level == Level && other.IsDamaged == IsDamaged)
        {
            return 0;
        }

        return -1;
    }

    public override string ToString()
    {
        return string.Format("IsDamaged: {0} Level: {1}", IsDamaged, Level); 
    }
}
