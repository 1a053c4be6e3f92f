namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The giant's saved data: whether he is still waiting for his first cake.
    /// </summary>
    public class GiantEatCakeSaveData : SaveData
    {
        public bool isFirstEatCake;

        public GiantEatCakeSaveData(SaveData data) : base(data)
        {
        }
    }
}
