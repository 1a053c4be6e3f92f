using UnityEngine;
using UnityEngine.Rendering;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    /// <summary>
    /// Makes splashes: each is an instance of its effect, placed and sorted where asked, played, and
    /// removed after its lifetime.
    /// </summary>
    public class HolidaySplashEffect : MonoBehaviour
    {
        [SerializeField]
        private EffectController effect;
        [SerializeField]
        private float lifetime = 1f;

        public void PlayEffect(Vector3 position, Transform parent, int sortingLayerId, int sortingOrder)
        {
            EffectController splash = Instantiate(effect, parent);
            splash.transform.position = position;
            SortingGroup sorting = splash.gameObject.AddComponent<SortingGroup>();
            sorting.sortingLayerID = sortingLayerId;
            sorting.sortingOrder = sortingOrder;
            splash.Play();
            Destroy(splash.gameObject, lifetime);
        }
    }
}
