/*
 * Swings a gate open, then closes it on its own three seconds later. Open and Close swap which
 * renderer group is shown, run the same animator forward or backward, and play a matching sound.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class PetsParkGate : MonoBehaviour
    {
        [SerializeField] private StreetSVGAnimator animator;
        [SerializeField] private SVGImporter.SVGRenderer[] openRenders;
        [SerializeField] private SVGImporter.SVGRenderer[] closedRenders;

        public void Open()
        {
            for (int i = 0; i < openRenders.Length; i++){
                openRenders[i].enabled = true;
            }

            for (int i = 0; i < closedRenders.Length; i++){
                closedRenders[i].enabled = false;
            }

            animator.direction = true;
            animator.Play();
            LocalSceneManager.Instance.SoundPlayer.Play("General_Door_Plastic_Swing_Open", this.transform);

            // Cancelling first means a second Open within three seconds restarts the timer instead
            // of queueing two closes; Close is invoked by name.
            CancelInvoke("Close");
            Invoke("Close", 3f);
        }

        void Close()
        {
            for (int i = 0; i < openRenders.Length; i++){
                openRenders[i].enabled = false;
            }

            for (int i = 0; i < closedRenders.Length; i++){
                closedRenders[i].enabled = true;
            }

            animator.direction = false;
            animator.Play();
            LocalSceneManager.Instance.SoundPlayer.Play("General_Door_Plastic_Swing_Close", this.transform);
        }
    }
}
