/*
 * Drives an oven that turns moulds into finished food by swapping in items taken from pools of
 * premade cakes. Tools placed in bakeAreaSlot are cached and move the oven to HaveItem; touching
 * the bake button with the door shut asks each cached mould to bake. If at least one bakes, the
 * oven enters Working, blocks the door and shows the baking sprite, and after one second
 * FinishBake opens the door and returns to HaveItem. Each bake callback moves the first item of a
 * pool onto the mould's result point and lets it attach there.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using SVGImporter;
using DPCommon;

using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using DRATEREX.Town.General;
using DRATEREX.Town.Backpack;

namespace DRATEREX.Town.Pets
{
	public class PetResortCakeOven : SaveableObjectStatic
	{
        [SerializeField]
        private PetResortOvenBakeCakeArea bakeAreaSlot;
        [SerializeField]
        private ActionAreaAttach bigCakePoolArea;
        [SerializeField]
        private ActionAreaAttach cupCakePoolArea;

        [SerializeField]
        private DPRaycastReceiver bakeButton;
        [SerializeField]
        private DoorMechanism ovenDoor;
        [SerializeField]
        private SVGRenderer bakeingSVG;
        [SerializeField]
        private BoxCollider2D openOvenDoorCollider;

        /// <summary>
        /// Goes from Free to HaveItem when anything lands in the slot, from HaveItem to Working on
        /// a successful bake, from Working back to HaveItem in FinishBake, and back to Free when
        /// the last cached tool leaves.
        /// </summary>
        private OvenStateEnum currentOvenState;
        private List<System.Type> ignoreArea = new List<System.Type>()
        {
            typeof(ActionAreaAttach)
        };
        private enum OvenStateEnum
        {
            Free = 0,
            HaveItem = 1,
            Working = 2,
            Finish = 3
        }
        /// <summary>
        /// Cake tools currently in the bake slot, in arrival order; filled by OnCakeInPosition and
        /// emptied by OnCakeDetached.
        /// </summary>
        private List<PetsResortCakeTools> cacheCakeToolsList;

        public override void Initialize()
        {
            base.Initialize();
            this.currentOvenState = OvenStateEnum.Free;
            // Event hookups and the cache list are only set up while the game runs, so edit-time
            // initialization leaves them untouched.
            if (Application.isPlaying)
            {
                this.bakeButton.OnTouch += this.BakeButtonTouch;
                this.bakeAreaSlot.OnItemInPosition += this.OnCakeInPosition;
                this.bakeAreaSlot.OnItemDetached += this.OnCakeDetached;
                this.cacheCakeToolsList = new List<PetsResortCakeTools>();
                this.CloseOvenDoor();
            }
        }
        private void OnDestroy()
        {
            this.bakeButton.OnTouch -= this.BakeButtonTouch;
            this.bakeAreaSlot.OnItemInPosition -= this.OnCakeInPosition;
            this.bakeAreaSlot.OnItemDetached -= this.OnCakeDetached;
            this.cacheCakeToolsList.Clear();
        }
        /// <summary>
        /// Only deactivates the bake slot area; the door mechanism itself is opened in FinishBake
        /// through ovenDoor.ToggleDoor.
        /// </summary>
        public void CloseOvenDoor()
        {
            this.bakeAreaSlot.ToggleArea(ObjectState.InActive, true);
        }
        public void OpenOvenDoor()
        {
            this.bakeAreaSlot.ToggleArea(ObjectState.Active, true);
        }

        /// <summary>
        /// Baking needs both a placed item and a closed door; a press while Working is ignored
        /// because the state is no longer HaveItem.
        /// </summary>
        private void BakeButtonTouch(DPRaycastHit touch)
        {
            if (this.currentOvenState == OvenStateEnum.HaveItem && !this.ovenDoor.IsOpen)
            {
                bool resultHasCake = false;
                for (int i = 0; i < this.cacheCakeToolsList.Count; ++i)
                {
                    // Every mould is baked even after one succeeds; |= does not short-circuit and
                    // only keeps the flag true once it has become true.
                    resultHasCake |= this.BakeCakes(this.cacheCakeToolsList[i]);
                }
                if (resultHasCake)
                {
                    this.currentOvenState = OvenStateEnum.Working;
                    // Disabling the door collider stops the door being opened while the bake runs;
                    // FinishBake turns it back on.
                    this.openOvenDoorCollider.enabled = false;
                    this.bakeAreaSlot.ToggleCanCook(true);
                    this.bakeingSVG.enabled = true;
                    LocalSceneManager.Instance.SoundPlayer.Play("General_Oven_On", this.transform);
                    // A fixed one-second timer ends the bake and reopens the door.
                    InvokeHelper.Invoke(this.FinishBake, 1.0f);
                }
            }
        }

		/// <summary>
		/// Any item reaching position sets HaveItem, but only cake tools are cached, so a non-tool
		/// item leaves the cache empty and a bake press then finds nothing to bake.
		/// </summary>
		private void OnCakeInPosition(ActionAreaAttach area, ItemDraggable item)
		{
            this.currentOvenState = OvenStateEnum.HaveItem;

            PetsResortCakeTools cake = item as PetsResortCakeTools;
            if(cake != null)
            {
                this.cacheCakeToolsList.Add(cake);
            }
        }
        /// <summary>
        /// Removing the last cached tool returns the oven to Free; non-tool items leave both state
        /// and cache unchanged.
        /// </summary>
        private void OnCakeDetached(ActionAreaAttach area, ItemDraggable item)
        {
            PetsResortCakeTools cake = item as PetsResortCakeTools;
            if (cake != null)
            {
                if (this.cacheCakeToolsList.Contains(cake))
                    this.cacheCakeToolsList.Remove(cake);

                if (this.cacheCakeToolsList.Count <= 0)
                    this.currentOvenState = OvenStateEnum.Free;
            }
        }

        /// <summary>
        /// Dispatches on the tool's type; the cast must match that type, otherwise the bake method
        /// receives null, logs an error and returns false.
        /// </summary>
        private bool BakeCakes(PetsResortCakeTools tools)
        {
            Debug.Log("  ShowBakeResult " + tools.CurrentCakeToolType);
            bool resultBakeCake = false;
            switch (tools.CurrentCakeToolType)
            {
                case CakeToolTypeEnum.CakeMold:
                    resultBakeCake = this.BakeBigCake(tools as PetsResortCakeMoldTool);
                    break;
                case CakeToolTypeEnum.CookieMole:
                    resultBakeCake = this.BakeCookie(tools as PetsResortCakeMoldTool);
                    break;
                case CakeToolTypeEnum.CupcakeMole:
                    resultBakeCake = this.BakeCupcake(tools as PetsResortCupcakeMoldTool);
                    break;
                default:
                    resultBakeCake = false;
                    break;
            }
            return resultBakeCake;
        }

        /// <summary>
        /// A big cake needs a bakeable mould and at least one item in bigCakePoolArea; the result
        /// lands on the mould's first cake area.
        /// </summary>
        private bool BakeBigCake(PetsResortCakeMoldTool cakeMold)
        {
            if (cakeMold == null)
            {
                Debug.LogError(" BakeBigCake == null ");
                return false;
            }
            if (cakeMold.CanBake && this.bigCakePoolArea.PossessedObjects.Count > 0)
            {
                cakeMold.BakeTheCake(() =>
                {
                    this.ShowBakeCakeResult(cakeMold.CakeArea[0], this.bigCakePoolArea);
                });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each of the three cookie spots is baked separately when cupCakePoolArea holds an item at
        /// that moment, placing results on CakeArea[0], [1] and [2] with food sprite indexes 1, 2
        /// and 3.
        /// </summary>
        private bool BakeCookie(PetsResortCakeMoldTool cookieMold)
        {
            if (cookieMold == null)
            {
                Debug.LogError(" BakeCookie == null ");
                return false;
            }
            if (cookieMold.CanBake)
            {
                bool coockieBaked = false;
                if (this.cupCakePoolArea.PossessedObjects.Count > 0)
                {
                    cookieMold.BakeTheCake(() =>
                    {
                        this.ShowBakeCakeResult(cookieMold.CakeArea[0], this.cupCakePoolArea, 1);
                    });
                    coockieBaked = true;
                }

                if (this.cupCakePoolArea.PossessedObjects.Count > 0)
                {
                    cookieMold.BakeTheCake(() =>
                    {
                        this.ShowBakeCakeResult(cookieMold.CakeArea[1], this.cupCakePoolArea, 2);
                    });
                    coockieBaked = true;
                }

                if (this.cupCakePoolArea.PossessedObjects.Count > 0)
                {
                    cookieMold.BakeTheCake(() =>
                    {
                        this.ShowBakeCakeResult(cookieMold.CakeArea[2], this.cupCakePoolArea, 3);
                    });
                    coockieBaked = true;
                }
                return coockieBaked;
            }
            return false;
        }

        private bool BakeCupcake(PetsResortCupcakeMoldTool cupcakeMold)
        {
            if (cupcakeMold == null)
            {
                Debug.LogError(" BakeCupcake == null ");
                return false;
            }
            // A cup that already holds food counts as a success without baking, so the oven still
            // enters Working.
            if (cupcakeMold.IsFoodInCup)
            {
                return true;
            }
            if (cupcakeMold.CanBake && this.cupCakePoolArea.PossessedObjects.Count > 0)
            {
                cupcakeMold.SetOriginalSortingOrder();
                cupcakeMold.BakeTheCake(() =>
                {
                    this.ShowBakeResult(this.cupCakePoolArea, cupcakeMold.CakeArea.transform);
                });
                return true;
            }
            return false;
        }

        private void ShowBakeCakeResult(ActionAreaAttach pointArea, ActionAreaAttach itemPool, int index = 0)
        {
            this.ShowBakeResult(itemPool, pointArea.transform, index);
        }

        /// <summary>
        /// Takes the first item of the pool, sets its sprite index, places it at the target
        /// transform, releases it from the pool and lets it attach at that point; returns false
        /// only when the pool is empty.
        /// </summary>
        private bool ShowBakeResult(ActionAreaAttach itemPool, Transform attachTranform, int index = 0)
        {
            Debug.Log("  ShowBakeResult ");
            if (itemPool.PossessedObjects.Count < 1)
            {
                return false;
            }
            // The loop body runs once, so one pooled item is used per call.
            for (int i = 0; i < 1; i++)
            {
                ItemConsumable cookie = itemPool.PossessedObjects[0] as ItemConsumable;
                cookie.FoodSVGIndex = index;
                cookie.OnValidate();
                cookie.transform.position = attachTranform.position;
                cookie.transform.rotation = attachTranform.rotation;
                itemPool.InterruptAction(cookie);
                cookie.ToggleObject(ObjectState.InActive, true);
                cookie.TryToAttach(null, attachTranform.position, true);
            }
            return true;
        }

        /// <summary>
        /// Undoes the Working setup from BakeButtonTouch: re-enables the door collider, opens the
        /// door, hides the baking sprite and stops cooking; the tools stay cached, so the state
        /// goes back to HaveItem.
        /// </summary>
        private void FinishBake()
        {
            this.openOvenDoorCollider.enabled = true;
            this.ovenDoor.ToggleDoor(true, true);
            this.bakeingSVG.enabled = false;
            this.currentOvenState = OvenStateEnum.HaveItem;
            this.bakeAreaSlot.ToggleCanCook(false);
        }
    }
}
