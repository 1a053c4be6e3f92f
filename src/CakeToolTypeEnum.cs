namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The kinds of baking mould (the names are spelled as the oven uses them).
    /// </summary>
    public enum CakeToolTypeEnum { CakeMold, CookieMole, CupcakeMole }
}
