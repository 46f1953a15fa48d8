namespace SyneRix.Data
{
    /// <summary> 아이템 종류 </summary>
    public enum ItemType
    {
        /// <summary>
        /// Values start at 1, so zero is no item type.
        /// </summary>
        Weapon = 1,
        Armor = 2,
        Auxiliary = 3
    }
}
