namespace ClashOfGalaxies
{
    public enum PlayerType
    {
        Mars,
        Jupiter,
        Mercury,
        Saturn,
        Venus
    }

    public enum ItemType
    {
        None,
        ChangeShip,
        DamageShield,
        CrescentLight,
        SuperLaser,
        IncreasePowerLevel
    }

    /// <summary>
    /// What an enemy drops: gold, gems, or a pickup of the item kind of the same name.
    /// </summary>
    public enum DroppingItemType
    {
        Gold,
        Gem,
        ChangeShip,
        DamageShield,
        CrescentLight,
        IncreasePowerLevel
    }

    /// <summary>
    /// The numbers are those kept in LevelData.Difficulty.
    /// </summary>
    public enum Difficulty
    {
        Normal = 1,
        Hard = 2,
        Crazy = 3
    }

    public static class TagName
    {
        public const string deadzone = "DeadZone";
        public const string playerBullet = "PlayerBullet";
        public const string playerShield = "PlayerShield";
    }
}
