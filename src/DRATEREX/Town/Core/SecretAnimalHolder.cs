using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Keeps the scene's secret animal hidden until it is released.
    /// </summary>
    public class SecretAnimalHolder : MonoBehaviour
    {
        [SerializeField]
        private Animal animal;

        /// <summary>
        /// After the delay the animal shows at the holder and lands on the area under it.
        /// </summary>
        public void ReleaseAnimal(float delay)
        {
            Invoke("Release", delay);
        }

        private void Release()
        {
            animal.IsHidden = false;
            animal.transform.position = transform.position;
            animal.ToggleObject(ObjectState.Active, true);
            animal.TryToAttach(null, null, true);
        }
    }
}
