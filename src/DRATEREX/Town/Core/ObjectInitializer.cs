using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Base of the scene's behaviours that LocalSceneManager initializes when the scene starts.
    /// </summary>
    public class ObjectInitializer : MonoBehaviour, IInitializeable
    {
        public virtual void Initialize()
        {
        }
    }
}
