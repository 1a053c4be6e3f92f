/*
 * Runs a cotton candy machine that one button switches on and off, and fills and grows cotton on
 * an item with one of two ids while that item hovers over the machine's candy area. Each touch
 * flips the on flag, toggles the particle effect, plays or stops the machine sound, then calls
 * TurnOn or TurnOff. TurnOn enables the candy area and its collider and runs both animators. The
 * hover handler moves the first piece from the cotton pool into the item's own slot at zero scale,
 * then grows it on later hover frames. From Initialize on, two groups of board lights blink in
 * turn every half second.
 */
using DPCommon;

namespace DRATEREX.Town.Mall
{
    using DRATEREX.Town.Core;
    using DRATEREX.Town.Street;
    using UnityEngine;


    public class CinemaCottonCandyMachine : SaveableObjectStatic
    {
        [Header("Cotton candy")]
        [SerializeField] private DPRaycastReceiver button;
        [SerializeField] private StreetSVGAnimator animator;
        [SerializeField] private StreetSVGAnimator animatorRotor;
        [SerializeField] private ActionAreaAttach createCandyArea;
        [SerializeField] private Collider2D candyAreaCollider;
        [SerializeField] private StreeToggleParticle particle;
        [SerializeField] private ActionAreaAttach cottonPool;
        [Header("Board lights")]
        [SerializeField] private SVGImporter.SVGRenderer[] boardLight1;
        [Header("Board lights")]
        [SerializeField] private SVGImporter.SVGRenderer[] boardLight2;
        private string machineSound = "Item_CottonCandyMachine";

        /// <summary>
        /// Starts false, so the first touch turns the machine on; Initialize calls TurnOff to match
        /// that state.
        /// </summary>
        private bool on;
        /// <summary>
        /// Handle of the sound started in TurnOn; null means none is held, so TurnOn starts at most
        /// one and TurnOff stops exactly that one.
        /// </summary>
        private int? soundId;
        private int previousBoardIndex = -1;

        public override void Initialize()
        {
            base.Initialize();
            this.button.OnTouch += this.HandleOnTouch;

            // TurnOff leaves the particle and the candy area as they are; it resets only the
            // collider, the animators and the held sound.
            this.TurnOff();
            this.StartBoardLightAnimation();
        }

        public void HandleOnTouch(DPRaycastHit touch)
        {
            this.ToggleMachine();
        }

        void ToggleMachine()
        {
            // The particle is toggled only here, so it alternates together with the flag from its
            // starting state.
            on = !on;
            particle.Toggle();

            if (on) {
                LocalSceneManager.Instance.SoundPlayer.Play(machineSound);
                TurnOn();
            } else {
                LocalSceneManager.Instance.SoundPlayer.Stop(machineSound);
                TurnOff();
            }
        }

        void TurnOn()
        {
            createCandyArea.ToggleArea(ObjectState.Active, true);
            candyAreaCollider.enabled = true;
            animator.Play();
            animatorRotor.Play();

            if(!soundId.HasValue){
                soundId = LocalSceneManager.Instance.SoundPlayer.Play(string.Empty, this.transform);
            }
        }

        void TurnOff()
        {
            candyAreaCollider.enabled = false;
            animator.Stop();
            animatorRotor.Stop();

            if (soundId.HasValue){
                LocalSceneManager.Instance.SoundPlayer.Stop(soundId.Value);
                soundId = null;
            }
        }

        protected override void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            if (area == createCandyArea){
                // Only items with these two ids get cotton; any other item goes straight to the
                // base handler.
                if (item.ItemId == 20604 || item.ItemId == 20605) {

                    var cottonSlot = item.gameObject.GetComponentInChildren<ActionAreaAttachSlot>();

                    // An empty slot is filled once from the pool; a slot that is already taken
                    // grows its cotton instead.
                    if (!cottonSlot.IsSlotTaken()) {
                        print("possesed count: " + cottonPool.PossessedObjects.Count);
                        if (cottonPool.PossessedObjects.Count > 0) {
                            // A wrapped item gets no cotton, and this return also skips the base
                            // handler.
                            if (item.IsWrapped()) {
                                return;
                            }
                            // The first possessed piece is taken; it is released from the pool
                            // before it is handed to the item's slot.
                            var cottonPiece = (ItemDraggable)cottonPool.PossessedObjects[0];
                            cottonPool.InterruptAction(cottonPiece);
                            cottonSlot.TriggerAction(cottonPiece);
                            // The piece's first child starts at zero scale and the piece sits at
                            // the slot's origin, so the growth below starts from nothing.
                            cottonPiece.transform.GetChild(0).localScale = Vector3.zero;
                            cottonPiece.transform.localPosition = Vector3.zero;
                        }

                    } else {
                        // The cotton is the slot's first possessed object, and only its child's x
                        // scale is checked; at 60 frames per second each hover frame adds about
                        // 0.017, so full size takes around 60 hovering frames.
                        var cottonSweets = (ItemDraggable)cottonSlot.PossessedObjects[0];
                        // Grows about 1 unit of scale per second; once each axis reaches 1 it
                        // is set to exactly Vector3.one.
                        if (cottonSweets.transform.GetChild(0).localScale.x < 1f) {
                            cottonSweets.transform.GetChild(0).localScale += Vector3.one * Time.deltaTime;
                        } else {
                            cottonSweets.transform.GetChild(0).localScale = Vector3.one;
                        }
                    }
                }
            }

            // The base handler runs for every hover, including areas and items this method
            // ignores.
            base.OnItemHoveringInOwnedArea(area, item);
        }

        void StartBoardLightAnimation()
        {
            if (boardLight1 != null && boardLight2 != null) {
                // ToggleLights is invoked by name, so renaming it stops the blinking; the first
                // flip comes after 0.5 s, then one every 0.5 s.
                this.InvokeRepeating("ToggleLights", 0.5f, 0.5f);
            }
        }

        void ToggleLights()
        {
            // The new state is the opposite of the first light in group one, so that group must
            // not be empty.
            var isOn = !this.boardLight1[0].enabled;

            for (int i = 0; i < this.boardLight1.Length; i++){
                this.boardLight1[i].enabled = isOn;
            }

            for (int i = 0; i < this.boardLight2.Length; i++){
                // Group two always takes the opposite state, so the two groups alternate.
                this.boardLight2[i].enabled = !isOn;
            }
        }
    }
}
