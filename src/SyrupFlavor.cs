namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The syrups a syrup flower squeezes onto an ice-cream ball.
    /// </summary>
    public enum SyrupFlavor { Strawberry, Chocolate }
}
