using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The nest's saved data: its egg count and when the hatching started.
    /// </summary>
    public class NestSaveData : SaveData
    {
        public int EggCount;
        public float TimeStamp;

        public NestSaveData(SaveData data) : base(data)
        {
        }
    }
}
