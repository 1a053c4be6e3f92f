using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// An egg's saved data: its hatch progress, whether it has hatched, its colour and its pattern.
    /// </summary>
    public class HatchableEggSaveData : SaveData
    {
        public float HatchProgress;
        public bool HasPet;
        public PetColor Color;
        public PetPattern Pattern;

        public HatchableEggSaveData(SaveData data) : base(data)
        {
        }
    }
}
