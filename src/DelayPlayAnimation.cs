using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class DelayPlayAnimation : MonoBehaviour
    {
        private void Start() 
        {
            var anim = GetComponent<Animation>();
            var length = anim.clip.length;
            anim.Play();
            // Starts the clip at a random point so several copies do not play in sync; the value
            // is drawn over the clip length in seconds.
            anim[anim.clip.name].time = Random.Range(0f, length);
        }   
    }
}
