using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The beanstalk's saved data: whether it has been cut the first time.
    /// </summary>
    public class BeanstalkSaveData : SaveData
    {
        public bool isFirstCut;

        public BeanstalkSaveData(SaveData data) : base(data)
        {
        }
    }
}
