/*
 * Runs a sleeping giant that cycles through animation states in response to the cake, the harp and
 * the spell book. Dragging a cake, closing the harp or bringing the open book within 10 units
 * wakes it from Idle. Once the cues are gone it plays a refusal and returns to Idle. Feeding a
 * cake to the mouth slot plays the first eat animation; when that ends, the giant shrinks away,
 * the area behind it appears, a hidden animal is released and isFirstEatCake is cleared. That flag
 * is the only extra saved state, and loading it as false hides the giant and detaches its
 * handlers. Every state change goes through SwitchAnimationSVG.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideGiant : Core.SaveableObjectStatic
    {
        /// <summary>
        /// None is passed by ApplySaveData once the giant has already been fed, so that every pose
        /// is switched off.
        /// </summary>
        private enum GiantStateEnum
        {
            Idle,
            Tap,
            WeakUp,
            DonEat,
            FirstEat,
            SecondeEat,
            None
        }

        [SerializeField]
        private Core.StreetSVGAnimator    bodyIdleAnimation;

        [SerializeField]
        private FairytaleRideGiantAnimation idleAnimation;

        [SerializeField]
        private FairytaleRideGiantAnimation tapAnimation;

        [SerializeField]
        private FairytaleRideGiantAnimation wakeUpAnimation;

        [SerializeField]
        private FairytaleRideGiantAnimation donEatAnimation;

        [SerializeField]
        private FairytaleRideGiantAnimation firstEatAnimation;

        [SerializeField]
        private FairytaleRideGiantAnimation secondEatAnimation;

        [SerializeField]
        private SVGImporter.SVGRenderer   handSVG;

        [SerializeField]
        private SVGImporter.SVGRenderer   legSVG;
        
        [SerializeField]
        private GameObject                giantArea;
        
        [SerializeField]
        private Core.DPTapChecker         tapChecker;

        [SerializeField]
        private FairytaleRideSpellBook    spellBook;

        [SerializeField]
        private FairytaleRideHarp         harp;
        
        [SerializeField]
        private Core.ActionAreaAttachSlot mouthArea;

        [SerializeField]
        private Core.ActionAreaAttachSlot hideMonsterArea;
        
        [SerializeField]
        private GameObject                giantRoot;

        [SerializeField]
        private Transform                 hideMonsterFallPoint;

        [SerializeField]
        private Core.EffectController appearMonterEffect;

        [SerializeField]
        private Core.SecretAnimalHolder   animalHolder;
        
        /// <summary>
        /// Starts true and stays true until shortly after the reveal; it is saved and restored, and
        /// it gates GiantEatCake.
        /// </summary>
        private bool                      isFirstEatCake = true;

        private bool                      isOpenSpellBook;

        /// <summary>
        /// Tracked so DonEatAnimation will not send the giant back to sleep while a cake is still
        /// held.
        /// </summary>
        private bool                      isDragCake;

        /// <summary>
        /// DonEatAnimation plays only while this is true.
        /// </summary>
        private bool                      isOpenHarp;

        private GiantStateEnum            giantState;

        /// <summary>
        /// Is null when the item reaching the mouth is not a FairytaleRideBigCake; only a big cake
        /// gets unlocked at the reveal.
        /// </summary>
        private FairytaleRideBigCake      cakeItem;

        public override void Initialize()
        {
            base.Initialize();
            SwitchAnimationSVG(GiantStateEnum.Idle);
            // Initialize can also run outside play mode, where only the idle pose is set and no
            // handlers or sounds are attached.
            if (Application.isPlaying)
            {
                tapChecker.OnTap                +=  TapChecker_OnTap;
                idleAnimation.PlayAnimation(null);
                spellBook.OnBookStateChange.AddListener(OnBookStateChange);
                harp.OnHarpStateChange.AddListener(OnHarpStateChange);
                mouthArea.OnItemAttached += MouthArea_OnItemAttached;
                mouthArea.OnItemInPosition += MouthArea_OnItemInPosition;
                // These drag events are static, so a drag of any cake or cake piece in the scene
                // reaches this giant; OnDestroy has to remove them so the static event does not
                // keep calling a destroyed object.
                FairytaleRideBigCake.OnDragStateChange += OnCakeDragStateChange;
                FairytaleRideBigCakePiece.OnDragStateChange += OnCakeDragStateChange;
            }
        }

        /// <summary>
        /// Also called from ApplySaveData to detach everything once the giant is gone; removing a
        /// handler that is not attached does nothing, so a second run at real destruction is
        /// harmless.
        /// </summary>
        private void OnDestroy()
        {
            tapChecker.OnTap -= TapChecker_OnTap;
            if (spellBook)
            {
                spellBook.OnBookStateChange.RemoveListener(OnBookStateChange);
            }

            if (harp)
            {
                harp.OnHarpStateChange.RemoveListener(OnHarpStateChange);
            }
            mouthArea.OnItemAttached          -= MouthArea_OnItemAttached;
            mouthArea.OnItemInPosition        -= MouthArea_OnItemInPosition;
            FairytaleRideBigCake.OnDragStateChange -= OnCakeDragStateChange;
            FairytaleRideBigCakePiece.OnDragStateChange -= OnCakeDragStateChange;
        }

        /// <summary>
        /// Distance is polled only while the book is open. In Idle, the book within 10 units wakes
        /// the giant. In WeakUp, the book beyond 10 units attempts the refusal, which
        /// DonEatAnimation may still block.
        /// </summary>
        private void Update()
        {
            if (isOpenSpellBook)
            {
                if (giantState == GiantStateEnum.Idle)
                {
                    if (CheckSpellBookDistance(false, 10f))
                    {
                        WakeUpWantToEat();
                    }
                }
                else if (giantState == GiantStateEnum.WeakUp)
                {
                    if (CheckSpellBookDistance(true, 10f))
                    {
                        DonEatAnimation();
                    }
                }
            }
        }
        
        /// <summary>
        /// The state check keeps a second attach during the eat animation from restarting it; after
        /// the first cake has been eaten, nothing triggers an eat again.
        /// </summary>
        private void GiantEatCake()
        {
            if (isFirstEatCake && giantState != GiantStateEnum.FirstEat)
            {
                FirstEatAnimation();
            }
        }
        
        #region Data

        public override Core.SaveData GetSaveData()
        {
            // Wraps the base save data so the base fields are kept alongside the flag.
            Core.GiantEatCakeSaveData saveData = new Core.GiantEatCakeSaveData(base.GetSaveData());
            saveData.isFirstEatCake = isFirstEatCake;
            return saveData;
        }

        public override void ApplySaveData(Core.SaveData data)
        {
            base.ApplySaveData(data);
            // The data passed in must be a GiantEatCakeSaveData, because the next line reads it
            // without a null check.
            Core.GiantEatCakeSaveData saveData = data as Core.GiantEatCakeSaveData;
            isFirstEatCake = saveData.isFirstEatCake;

            // A giant that has already been fed stays hidden, and the area behind it is shown
            // straight away on load.
            giantRoot.SetActive(isFirstEatCake);
            giantArea.SetActive(!isFirstEatCake);

            if (isFirstEatCake == false)
            {
                SwitchAnimationSVG(GiantStateEnum.None);
                OnDestroy();
            }
        }

        #endregion

        #region Event

        private void TapChecker_OnTap(Core.TapInfo obj)
        {
            // Taps only count while asleep; the tap animation hands back to Idle through
            // PlayIdleAnimation when it ends.
            if(giantState != GiantStateEnum.Idle)
            {
                return;
            }
            SwitchAnimationSVG(GiantStateEnum.Tap);
            tapAnimation.PlayAnimation(PlayIdleAnimation);
        }

        private void MouthArea_OnItemAttached(Core.ActionAreaAttach area, Core.ItemDraggable item)
        {
            GiantEatCake();
            // Shrinks the swallowed item over 0.7 s; OnItemInPosition later kills this tween and
            // hides the item.
            item.transform.DOScale(0f, 0.7f);
        }

        private void MouthArea_OnItemInPosition(Core.ActionAreaAttach area, Core.ItemDraggable item)
        {
            cakeItem = item as FairytaleRideBigCake;
            area.InterruptAction(item);
            // Reports the item, and every draggable nested in its areas, to the scene manager
            // before it is hidden.
            FindAllDestroyedItems(item);
            item.transform.DOKill();
            item.gameObject.SetActive(false);
        }

        /// <summary>
        /// Drag start in Idle wakes the giant; drag end in WeakUp tries the refusal.
        /// </summary>
        private void OnCakeDragStateChange(bool bDrag)
        {
            isDragCake = bDrag;
            if (giantState == GiantStateEnum.Idle)
            {
                if(bDrag)
                {
                    WakeUpWantToEat();
                }
            }
            else if (giantState == GiantStateEnum.WeakUp)
            {
                if (bDrag == false)
                {
                    DonEatAnimation();
                }
            }
        }

        private void OnBookStateChange(bool isOpen)
        {
            isOpenSpellBook = isOpen;
        }

        private void OnHarpStateChange(bool isOpen)
        {
            isOpenHarp = isOpen;
            if (giantState == GiantStateEnum.Idle)
            {
                if (isOpen == false)
                {
                    WakeUpWantToEat();
                }
            }
            else if (giantState == GiantStateEnum.WeakUp)
            {
                if (isOpen == true)
                {
                    DonEatAnimation();
                }
            }
        }

        #endregion

        #region Animation

        /// <summary>
        /// Completion callback of the first eat animation: it plays the shrink effect and sound,
        /// then runs the reveal 0.4 s later.
        /// </summary>
        private void AteCakeAppearMonster(Core.StreetSVGAnimator svgAnimation)
        {
            appearMonterEffect.Play(0f);
            Core.LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Giant_Shrink", transform);
            InvokeHelper.Invoke(DelayAppearMonster, 0.4f);
        }

        private void DelayAppearMonster()
        {
            Core.LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Giant_Reveal", transform);
            giantRoot.SetActive(false);
            giantArea.SetActive(true);
            if (cakeItem != null)
            {
                cakeItem.UnlockCake();
            }
            
            // The first object held by hideMonsterArea is expected to be an Animal; it is made
            // visible, moved to the fall point, taken out of the area and attached at that point.
            if (hideMonsterArea.PossessedObjects.Count > 0)
            {
                Core.Animal monster = hideMonsterArea.PossessedObjects[0] as Core.Animal;
                monster.IsHidden             = false;
                monster.transform.position   = hideMonsterFallPoint.position;
                hideMonsterArea.InterruptAction(monster);
                monster.TryToAttach(null, hideMonsterFallPoint.position);
            }
            animalHolder.ReleaseAnimal(0.1f);
            // Until this fires 0.1 s later, saves and GiantEatCake still see the giant as unfed.
            InvokeHelper.Invoke(() => { isFirstEatCake = false; }, 0.1f);
        }

        /// <summary>
        /// Used as a completion listener; PlayAnimation adds the listener on every play, so it
        /// removes itself here to avoid firing again on later plays.
        /// </summary>
        private void PlayIdleAnimation(Core.StreetSVGAnimator svgAnimation)
        {
            if (svgAnimation != null)
            {
                svgAnimation.OnComplete.RemoveListener(PlayIdleAnimation);
            }
            SwitchAnimationSVG(GiantStateEnum.Idle);
            idleAnimation.PlayAnimation(null);
        }

        private void WakeUpWantToEat()
        {
            SwitchAnimationSVG(GiantStateEnum.WeakUp);
            wakeUpAnimation.PlayAnimation(null);
        }

        /// <summary>
        /// The refusal plays only with the harp open, no cake held, and the book either closed or
        /// not within 10 units; otherwise the giant stays in WeakUp. For example, opening the harp
        /// while a cake is held keeps it awake.
        /// </summary>
        private void DonEatAnimation()
        {
            if (isOpenHarp == false
                || isDragCake == true
                || (isOpenSpellBook == true && CheckSpellBookDistance(false, 10f)))
            {
                return;
            }
            SwitchAnimationSVG(GiantStateEnum.DonEat);
            donEatAnimation.PlayAnimation(PlayIdleAnimation);
        }

        private void FirstEatAnimation()
        {
            SwitchAnimationSVG(GiantStateEnum.FirstEat);
            firstEatAnimation.PlayAnimation(AteCakeAppearMonster);
        }

        private void SecondEatAnimation(Core.StreetSVGAnimator svgAnimation)
        {
            if (svgAnimation != null)
            {
                svgAnimation.OnComplete.RemoveListener(SecondEatAnimation);
            }
            SwitchAnimationSVG(GiantStateEnum.SecondeEat);
            secondEatAnimation.PlayAnimation(PlayIdleAnimation);
        }

        /// <summary>
        /// Exactly the animation that matches the state stays enabled, and None disables all six;
        /// the body idle loop is touched only in play mode.
        /// </summary>
        private void SwitchAnimationSVG(GiantStateEnum state)
        {
            giantState = state;
            idleAnimation.SetAnimationActiveState(state == GiantStateEnum.Idle);
            tapAnimation.SetAnimationActiveState(state == GiantStateEnum.Tap);
            wakeUpAnimation.SetAnimationActiveState(state == GiantStateEnum.WeakUp);
            donEatAnimation.SetAnimationActiveState(state == GiantStateEnum.DonEat);
            firstEatAnimation.SetAnimationActiveState(state == GiantStateEnum.FirstEat);
            secondEatAnimation.SetAnimationActiveState(state == GiantStateEnum.SecondeEat);
            if (Application.isPlaying)
            {
                BodyIdleAnimationState(state);
            }
        }

        /// <summary>
        /// The body loop runs only in Idle; in any other state it is stopped and reset to its first
        /// frame.
        /// </summary>
        private void BodyIdleAnimationState(GiantStateEnum state)
        {
            if (state == GiantStateEnum.Idle)
            {
                bodyIdleAnimation.Restart();
            }
            else
            {
                bodyIdleAnimation.Stop();
                bodyIdleAnimation.UpdateFrame(0);
            }
        }

        /// <summary>
        /// With isWeakUp true it tests whether the book is farther than activeDistance, otherwise
        /// whether it is nearer. For example, a book 12 units away with a limit of 10 gives true
        /// and false; at exactly 10 units both tests give false.
        /// </summary>
        private bool CheckSpellBookDistance(bool isWeakUp, float activeDistance = 5f)
        {
            if (isWeakUp)
            {
                return Vector3.Distance(transform.position, spellBook.transform.position) > activeDistance;
                
            }
            
            return Vector3.Distance(transform.position, spellBook.transform.position) < activeDistance;
        }
        
        /// <summary>
        /// Depth-first walk through the saveable areas, so items held inside items are reported
        /// too.
        /// </summary>
        private void FindAllDestroyedItems(Core.ItemDraggable item)
        {
            Core.LocalSceneManager.Instance.NotifyOrphanItem(item, false);

            foreach (Core.ActionAreaAttach area in item.GetSaveableAreas())
            {
                foreach (Core.SaveableObject o in area.PossessedObjects)
                {
                    if (o is Core.ItemDraggable)
                    {
                        FindAllDestroyedItems(o as Core.ItemDraggable);
                    }
                }
            }
        }
        
        #endregion
    }
}
