using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The transfuse bottle's saved data: the index of the point it hangs at.
    /// </summary>
    public class TransfuseBottleData : SaveData
    {
        public int positionIndex;

        public TransfuseBottleData(SaveData data) : base(data)
        {
        }
    }
}
