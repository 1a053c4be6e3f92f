namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A tap heard by a DPTapChecker: the finger that made it.
    /// </summary>
    public class TapInfo
    {
        public TapInfo(int fingerId)
        {
            FingerID = fingerId;
        }

        public int FingerID { get; private set; }
    }
}
