namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// What an X-ray film shows; None is a blank film.
    /// </summary>
    public enum FilmType { None, Animal, Pet, Bird, Chicken, Unicorn, Dragon, Snake, Crab }
}
