/*
 * Drives a door over an attach area: touching either raycast receiver flips isOpen and animates
 * the door, sliding the area into place or 2.5 units below it. The starting state is set without
 * animation once the scene reports it is initialized. The door starts open when the area holds
 * objects and none is a hidden secret animal. During an animated toggle the area is inactive and
 * both receivers are off until OnDoorAnimationFinish restores the ones that match isOpen. A hint
 * appears while the door is closed over an empty area.
 */
using DG.Tweening;
using SVGImporter;
using DRATEREX.Town.Core;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsParkMechworkYellow : SaveableObjectStatic
    {
        [SerializeField]
        private StreetSVGAnimator doorAnimator;
        [SerializeField]
        private ActionAreaAttach area;
        [SerializeField]
        private DPRaycastReceiver closedReceiver;
        [SerializeField]
        private DPRaycastReceiver openReceiver;
        [SerializeField]
        private PetsParkHint hint;

        /// <summary>
        /// Flipped by touches and reset from the area contents at scene start;
        /// OnDoorAnimationFinish reads this field rather than any argument.
        /// </summary>
        private bool isOpen;
        private Vector3 areaOriginalPosition;
        /// <summary>
        /// The door's sorting order when closed, read at scene initialization; the open door uses
        /// this value minus 3.
        /// </summary>
        private int closedRenderOrder;

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                // Door state depends on the area contents, so it is decided only after the scene's
                // initialized event.
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
                closedReceiver.OnTouch += HandleOnReceiverTouch;
                openReceiver.OnTouch += HandleOnReceiverTouch;
                areaOriginalPosition = area.transform.localPosition;
                ToggleHint(false);
            }
        }

        private void OnDestroy()
        {
            area.transform.DOKill(false);
        }

        private void HandleOnReceiverTouch(DPRaycastHit touch)
        {
            isOpen = !isOpen;

            ToggleDoor(isOpen);
        }

        private void OnSceneInitialized()
        {
            // Unsubscribes itself so the door state is read from the area only once.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            closedRenderOrder = doorAnimator.GetComponent<SVGRenderer>().sortingOrder;
            CheckDoorState();
        }

        #region Check door state
        private void CheckDoorState()
        {
            isOpen = HasAnimal();
            ToggleDoor(isOpen, false);
            CheckHint();
        }

        private bool HasAnimal()
        {
            // Starts true when any object is present and becomes false if a possessed animal is
            // both secret and hidden. A normal item alone gives true; the same item beside a
            // hidden secret animal gives false.
            bool hasAnimal = area.PossessedObjects.Count > 0;

            foreach (SaveableObject possesedObject in area.PossessedObjects)
            {
                if (possesedObject is Animal)
                {
                    Animal animal = possesedObject as Animal;
                    if (animal.IsSecretAnimal && animal.IsHidden)
                    {
                        hasAnimal = false;
                        break;
                    }
                }
            }

            return hasAnimal;
        }
        #endregion

        private bool CanInteract()
        {
            return !doorAnimator.isPlaying;
        }

        #region Toggle door
        private void ToggleDoor(bool open, bool withAnimation = true)
        {
            if (withAnimation)
            {
                // Animation starts from the opposite end, progress 0 when opening and 1 when
                // closing, with direction setting which way it plays. The non-animated branch sets
                // the final value directly.
                doorAnimator.progress = !open ? 1f : 0f;
                doorAnimator.direction = open;
                doorAnimator.Play();
                // The area stays inactive during the move; OnDoorAnimationFinish sets its final
                // state.
                area.ToggleArea(ObjectState.InActive, true);
                // Drops a delayed hint check still pending from an earlier close; each close
                // schedules a fresh one two seconds later.
                CancelInvoke("CheckHint");

                if (open)
                {
                    // Only the receiver that was active is turned off here; the other one is
                    // already disabled, so neither can be touched until the finish step.
                    closedReceiver.GetComponent<Collider2D>().enabled = false;
                    LocalSceneManager.Instance.SoundPlayer.Play("General_Door_Plastic_Swing_Open", transform);
                    ToggleHint(false);
                }
                else
                {
                    openReceiver.GetComponent<Collider2D>().enabled = false;
                    LocalSceneManager.Instance.SoundPlayer.Play("General_Door_Plastic_Swing_Close", transform);
                    Invoke("CheckHint", 2);
                }

                // Opening waits 0.25 s before sliding the area up, while closing slides it down at
                // once. The 0.3 s close move ends after OnDoorAnimationFinish runs at 0.25 s, so
                // its InActiveAndHiding state replaces the InActive set there.
                area.transform.DOLocalMove(GetAreaPosition(open), 0.3f).SetDelay(!open ? 0 : 0.25f).OnComplete(() =>
                {
                    if (!open)
                    {
                        area.ToggleArea(ObjectState.InActiveAndHiding, true);
                    }
                });

                Invoke("OnDoorAnimationFinish", 0.25f);
            }
            else
            {
                doorAnimator.progress = !open ? 0f : 1f;
                doorAnimator.direction = open;
                doorAnimator.UpdateMesh();
                area.transform.localPosition = GetAreaPosition(open);
                OnDoorAnimationFinish();
            }
        }

        private Vector3 GetAreaPosition(bool whenOpen)
        {
            // Open uses the captured position and closed is 2.5 units lower, so an original y of 1
            // becomes -1.5.
            return whenOpen ? areaOriginalPosition : areaOriginalPosition + new Vector3(0, -2.5f);
        }

        private void OnDoorAnimationFinish()
        {
            area.ToggleArea(isOpen ? ObjectState.Active : ObjectState.InActive, true);
            closedReceiver.GetComponent<Collider2D>().enabled = !isOpen;
            openReceiver.GetComponent<Collider2D>().enabled = isOpen;
            // The open door is drawn three orders behind its closed order; a closed order of 10
            // gives 7 when open.
            doorAnimator.GetComponent<SVGRenderer>().sortingOrder = isOpen ? closedRenderOrder - 3 : closedRenderOrder;
        }
        #endregion

        #region Handle hint
        private void CheckHint()
        {
            // The hint shows only over a closed, empty area.
            ToggleHint(!isOpen && area.PossessedObjects.Count == 0);
        }

        private void ToggleHint(bool on)
        {
            hint.ToggleHint(on, 0.5f);
        }
        #endregion
    }
}
