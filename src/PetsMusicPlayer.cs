using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The scene's background music, played through the scene's SoundPlayer: the scene's own music
    /// from its start, or the fairytale harp music while the harp plays.
    /// </summary>
    public class PetsMusicPlayer : MonoBehaviour
    {
        [SerializeField]
        private string sceneMusic;
        [SerializeField]
        private string harpMusic;

        private static PetsMusicPlayer instance;
        private int musicId = -1;

        public static PetsMusicPlayer Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<PetsMusicPlayer>();
                }
                return instance;
            }
        }

        public void PlayFairytaleHarpBackgroundSound()
        {
            PlayMusic(harpMusic);
        }

        public void PlayLoadedSceneMusic()
        {
            PlayMusic(sceneMusic);
        }

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Starts the scene music, unless the harp already started its own in the scene's first frame.
        /// </summary>
        private void Start()
        {
            if (musicId < 0)
            {
                PlayLoadedSceneMusic();
            }
        }

        private void PlayMusic(string music)
        {
            SoundPlayer player = LocalSceneManager.Instance.SoundPlayer;
            player.Stop(musicId);
            musicId = player.Play(music);
        }
    }
}
