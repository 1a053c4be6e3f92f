namespace DRATEREX.Town.Holiday
{
    /// <summary>
    /// The kinds of wild animal.
    /// </summary>
    public enum WildAnimalTypes
    {
        Butterfly1, Butterfly2, Cockatoo, Woodpecker, Bee, Ladybug, Penguin, Alien, Owl
    }
}
