/*
 * Drives a beanstalk that grows while the player drags on a masked area and is chopped down by
 * hovering the giant axe item. Drag events feed ShowTheTree, which raises the mask shader's
 * _Progress and lifts the grow effect until the stalk is full. It then turns off the drag collider
 * and turns on the cut area. Axe hovering tips the stalk 15 degrees per chop until it falls; it
 * then fades out, plays the treasure box fly-out on the first cut only, and after one second is
 * reset for regrowing. isFirstCut is the state that is saved and restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WellFired;
using DPCommon;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideBeanStalk : SaveableObjectStatic
    {
        [SerializeField]
        private Renderer beanstalkMask;
        [SerializeField]
        private DPDrag2D maskDrag;
        [SerializeField]
        private EffectController growEffect;
        [SerializeField]
        private BoxCollider2D dragCollider;
        [SerializeField]
        private ActionAreaAttachHover cutHover;
        [SerializeField]
        private GameObject cutPlane;
        [SerializeField]
        private Transform cutBeanStalk;
        [SerializeField]
        private SVGRenderer[] cutBeanStalkSVG;
        [SerializeField]
        private float minPitch;
        [SerializeField]
        private float maxPitch;
        [SerializeField]
        private EffectController cutEffect;

        [SerializeField]
        private Animation treasureBoxAnimation;
        [SerializeField]
        private SaveableObject treasureBox;

        private Material currentRendererMaterial;

        /// <summary>
        /// Growth from 0 to 1, written to the shader's _Progress. Hovers count as cutting only at
        /// exactly 1, and it drops to 0 as soon as the stalk falls, so later hovers are ignored
        /// until it is regrown.
        /// </summary>
        private float currentProgress;

        /// <summary>
        /// Starting local y of the grow effect, put back on reset because ShowTheTree moves the
        /// effect upward as the stalk grows.
        /// </summary>
        private float effectOriginalY;

        /// <summary>
        /// Accumulated z rotation of the cut stalk, lowered by 15 on each chop and set back to 0 on
        /// reset.
        /// </summary>
        private float beanStalkAngle;

        /// <summary>
        /// While set, Update lowers currentAlpha by the frame time, so the fade from 1 takes about
        /// one second, the same as the delay before DelayDisappearBeanStalk.
        /// </summary>
        private bool playDisappearAnimation;

        private float currentAlpha;

        /// <summary>
        /// -1 means no sound has been started yet; StopSound and the pitch change check for it.
        /// </summary>
        private int fluteSoundId = -1;
        private int growSoundId = -1;

        /// <summary>
        /// Hover time since the last chop, and a chop happens once it reaches 1. Starting at 0.8
        /// makes the first chop come after about 0.2 s of hovering.
        /// </summary>
        private float cuttingTime;

        /// <summary>
        /// Saved. Only the cut made while it is true plays the treasure box animation, and once it
        /// is false the box is shown on load.
        /// </summary>
        private bool isFirstCut = true;

        private string animationName = "TreasureBoxAppear";

        public override void Initialize()
        {
            base.Initialize();
            // Starts fully grown (progress 1) with dragging off, so the stalk has to be cut down
            // before it can be regrown.
            dragCollider.enabled = false;

            beanStalkAngle = 0;
            currentAlpha = 1;
            cuttingTime = 0.8F;
            currentProgress = 1;

            if (Application.isPlaying)
            {
                maskDrag.OnDragStart      += OnDragStart;
                maskDrag.OnDragging       += OnDragging;
                maskDrag.OnDragEnd        += OnDragEnd;

                // Renderer.material gives this renderer its own material instance, so setting
                // _Progress changes only this stalk.
                currentRendererMaterial    = beanstalkMask.material;
                cutHover.OnItemIsHovering += OnItemHovering;

                effectOriginalY = growEffect.transform.localPosition.y;
            }
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            BeanstalkSaveData saveData = data as BeanstalkSaveData;
            isFirstCut = saveData.isFirstCut;
            // A box already won by an earlier cut is shown at once on load; otherwise it stays
            // hidden until FlyOutTreasureBox.
            treasureBox.gameObject.SetActive(!isFirstCut);
        }

        public override SaveData GetSaveData()
        {
            BeanstalkSaveData saveData = new BeanstalkSaveData(base.GetSaveData());
            saveData.isFirstCut = isFirstCut;

            return saveData;
        }

        private void Update()
        {
            if (playDisappearAnimation == true)
            {
                currentAlpha -= Time.deltaTime;
                ChangeBeanStalkAlpha(currentAlpha);
            }
        }

        void OnDestroy()
        {
            maskDrag.OnDragStart      -= OnDragStart;
            maskDrag.OnDragging       -= OnDragging;
            maskDrag.OnDragEnd        -= OnDragEnd;
            cutHover.OnItemIsHovering -= OnItemHovering;
        }

        void OnItemHovering(ActionAreaAttach areaAttach, ItemDraggable item)
        {
            // Ignored while the stalk is growing, and after a fall until it has been regrown.
            if (currentProgress < 1)
            {
                return;
            }

            if (item is FairytaleRideGiantAxeItem && !item.IsWrapped())
            {
                // The z angle reads back in the 0–360 range: -15 per chop gives 345, 330 … 270
                // after six chops and 255 after the seventh. 255 is the first value inside the
                // range, so the hover after the seventh chop fells the stalk.
                if (cutBeanStalk.localEulerAngles.z <270 && cutBeanStalk.localEulerAngles.z > 0)
                {
                    cutHover.ToggleArea(ObjectState.InActive);
                    playDisappearAnimation = true;
                    cuttingTime = 0.8F;
                    currentProgress = 0;
                    FlyOutTreasureBox();
                    // The one-second wait lets the fade in Update run out before the reset
                    // restores angle, alpha and progress and re-enables dragging.
                    InvokeHelper.Invoke(DelayDisappearBeanStalk, 1);
                }
                else
                {
                    if (cuttingTime >= 1)
                    {
                        cuttingTime = 0;
                        beanStalkAngle -= 15;

                        cutEffect.Play();

                        cutBeanStalk.localEulerAngles = cutBeanStalk.localEulerAngles.CopyChangeZ(beanStalkAngle);
                    }
                    else
                    {
                        cuttingTime += Time.deltaTime;
                    }
                }
            }
        }

        void OnDragStart(DPDrag drag)
        {
            growEffect.Play();
            fluteSoundId = PlaySound("FairyTailRide_Beanstalk_Flute");
            growSoundId = PlaySound("FairyTailRide_Beanstalk_Grow");

            // The drag start adds a bigger step than each drag update. From 0, the start step of
            // 0.05 plus 89 updates of 0.01 reaches 0.94, which passes the 0.935 threshold.
            ShowTheTree(0.05F);
        }

        void OnDragging(DPDrag drag)
        {
            ShowTheTree(0.01F);
        }

        void OnDragEnd(DPDrag drag)
        {
            StopSound();
        }

        void DelayDisappearBeanStalk()
        {
            currentAlpha = 1;
            playDisappearAnimation = false;
            beanStalkAngle = 0;
            currentProgress = 0;
            // Progress 0 returns the mask shader to its start. The cut stalk is turned upright and
            // made opaque again, ready for the next grow.
            currentRendererMaterial.SetFloat("_Progress", currentProgress);

            Vector3 pos = growEffect.transform.localPosition;
            pos.y = effectOriginalY;
            growEffect.transform.localPosition = pos;
            cutBeanStalk.localEulerAngles = Vector3.zero;
            dragCollider.enabled = true;
            ChangeBeanStalkAlpha(1);
        }

        void ShowTheTree(float growValue)
        {
            currentProgress += growValue;
            // Past 0.935 the growth snaps to 1 and the stalk becomes cuttable: dragging is turned
            // off, the cut area is turned on, and the sounds stop.
            if (currentProgress > 0.935F)
            {
                dragCollider.enabled = false;
                cutHover.ToggleArea(ObjectState.Active);
                growEffect.Stop();
                currentProgress = 1;
                currentRendererMaterial.SetFloat("_Progress", currentProgress);
                StopSound();
            }
            else
            {
                currentRendererMaterial.SetFloat("_Progress", currentProgress);
                Vector3 pos = growEffect.transform.localPosition;
                // The effect rises 11.5 local units per unit of growth, so a 0.01 step moves it
                // 0.115.
                pos.y += growValue * 11.5F;
                growEffect.transform.localPosition = pos;
                if (fluteSoundId >= 0)
                {
                    // Flute pitch scales linearly from minPitch at progress 0 to maxPitch at 1; at
                    // 0.5 it is halfway between them.
                    SetPitch(fluteSoundId, currentProgress * (maxPitch -minPitch) + minPitch);
                }
            }
        }

        void ChangeBeanStalkAlpha(float alpha)
        {
            Color color = Color.white;
            color.a = alpha;
            for (int index = 0; index < cutBeanStalkSVG.Length; index++)
            {
                cutBeanStalkSVG[index].color = color;
            }
        }

        int PlaySound(string soundName)
        {
            return LocalSceneManager.Instance.SoundPlayer.Play(soundName, this.transform);
        }

        public void SetPitch(int soundId, float pitchValue)
        {
            LocalSceneManager.Instance.SoundPlayer.SetPitch(soundId, pitchValue);
        }

        void StopSound()
        {
            if(fluteSoundId >= 0)
            {
                SetPitch(fluteSoundId, 1.0F);
                LocalSceneManager.Instance.SoundPlayer.Stop(fluteSoundId);
            }

            if(growSoundId >= 0)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(growSoundId);
            }
            
        }

        void FlyOutTreasureBox()
        {
            if (isFirstCut)
            {
                isFirstCut = false;
                treasureBoxAnimation.Play(animationName);
                // The clip's length becomes the wait before the box is handed back to its own
                // parent.
                float delayTime = treasureBoxAnimation[animationName].length;
                StartCoroutine(DelaySetTreasureBox(delayTime));
            }
        }

        IEnumerator DelaySetTreasureBox(float delayTime)
        {
            yield return null; // 获取animator的原始位置

            Transform treasureBoxTrans = treasureBox.transform;
            Transform originalParent = treasureBoxTrans.parent;
            // The box is attached to the animated transform at its origin so it follows the
            // fly-out clip. It is kept in the InActive state for the clip's length, then returned
            // to its old parent and set Active.
            treasureBoxTrans.parent = treasureBoxAnimation.transform;
            treasureBoxTrans.localScale = Vector3.one;
            treasureBoxTrans.localPosition = Vector3.zero;
            treasureBoxTrans.localRotation = Quaternion.identity;
            treasureBox.gameObject.SetActive(true);
            treasureBox.ToggleObject(ObjectState.InActive);
            yield return new WaitForSeconds(delayTime);

            treasureBoxTrans.parent = originalParent;
            treasureBox.ToggleObject(ObjectState.Active);
        }
    }
}
