/*
 * Plays a looping ambient sound that switches between a closed-door and an open-door variant as a
 * scene door toggles, keeping the playback position across the switch. In play mode, and only with
 * a door set, Initialize waits half a second, then subscribes to the door and starts the closed
 * variant.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsParkAmbientPlayer : MonoBehaviour, IInitializeable
    {        
        [SerializeField] private string ambientCloseDoor;
        [SerializeField] private string ambientOpenDoor;
        [SerializeField] private SceneDoorBase door;
        /// <summary>
        /// -1 means no ambient sound has been started yet.
        /// </summary>
        private int soundId = -1;

        public void Initialize()
        {
            if (Application.isPlaying && door != null){
                this.Invoke("PlayAmbientSound", 0.5f);
            }
        }

        void PlayAmbientSound()
        {
            door.OnDoorToggle += this.ToggleAmbient;
            this.ToggleAmbient(false);
        }

        void ToggleAmbient(bool open)
        {
            var normalizedTime = 0f;

            // Example: if the closed variant is 0.4 of the way through when the door opens, the
            // open variant starts at 0.4.
            if (soundId != -1){
                normalizedTime = LocalSceneManager.Instance.SoundPlayer.GetNormalizedTime(soundId);
                LocalSceneManager.Instance.SoundPlayer.Stop(soundId);
            }

            var sound = !open ? ambientCloseDoor : ambientOpenDoor;
            this.soundId = LocalSceneManager.Instance.SoundPlayer.Play(sound, transform);
            LocalSceneManager.Instance.SoundPlayer.SetNormalizedTime(soundId, Mathf.Clamp01(normalizedTime));
        }
    }
}
