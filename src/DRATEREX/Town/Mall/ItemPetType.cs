namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// The kinds of pet; the X-ray printer reads the lower-cased names (bird, chicken, toto, ...).
    /// </summary>
    public enum ItemPetType { Unicorn, Dragon, Bird, Chicken, Toto, Snake, Crab }
}
