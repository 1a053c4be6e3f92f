using System;
using System.Collections.Generic;
using DPCommon;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// An egg from the hatch tree: it takes a colour and a pattern, hatches in the nest as its
    /// progress reaches 1, and then shows the pet instead of the shell.
    /// </summary>
    public class HatchableEgg : ItemDraggable
    {
        /// <summary>
        /// Raised when any egg starts being dragged.
        /// </summary>
        public static event Action OnEggDrag;
        /// <summary>
        /// Raised when an egg is released and no other egg is being dragged.
        /// </summary>
        public static event Action OnNoEggDragged;

        /// <summary>
        /// The eggs being dragged now.
        /// </summary>
        private static readonly HashSet<HatchableEgg> draggedEggs = new HashSet<HatchableEgg>();
        /// <summary>
        /// Tints indexed by PetColor.
        /// </summary>
        private static readonly Color[] colors =
        {
            new Color(1f, 1f, 1f, 1f), new Color(1f, 0.6f, 0.8f, 1f),
            new Color(0.4f, 0.7f, 1f, 1f)
        };

        [SerializeField]
        private GameObject eggVisual;
        [SerializeField]
        private GameObject petVisual;
        /// <summary>
        /// Renderers tinted by SetColor (the shell and the pet's body).
        /// </summary>
        [SerializeField]
        private SVGRenderer[] colorRenders;
        /// <summary>
        /// Renderers that show the pattern (on the shell and on the pet), each on its own object,
        /// active unless the pattern is Plain.
        /// </summary>
        [SerializeField]
        private SVGRenderer[] patternRenders;
        /// <summary>
        /// Pattern art indexed by PetPattern.
        /// </summary>
        [SerializeField]
        private SVGAsset[] patternArts;

        private float hatchProgress;
        private bool hasPet;
        private PetColor color;
        private PetPattern pattern;

        /// <summary>
        /// How far the egg has hatched, 0 to 1.
        /// </summary>
        public float HatchProgress { get { return hatchProgress; } }

        /// <summary>
        /// Listens after the base, so a release is reported once the item has been attached.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            OnItemDragStart += HandleDragStart;
            GetComponent<DPDrag2D>().OnDragEnd += HandleDragEnd;
        }

        /// <summary>
        /// Takes back its hatch progress, colour and pattern, and the pet once it has hatched.
        /// </summary>
        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            HatchableEggSaveData eggSaveData = (HatchableEggSaveData)data;
            SetColor(eggSaveData.Color);
            SetPattern(eggSaveData.Pattern);
            SetHatchProgress(eggSaveData.HatchProgress);
            if (eggSaveData.HasPet)
            {
                ChangeToPet();
            }
        }

        public override SaveData GetSaveData()
        {
            HatchableEggSaveData eggSaveData = new HatchableEggSaveData(base.GetSaveData());
            eggSaveData.HatchProgress = hatchProgress;
            eggSaveData.HasPet = hasPet;
            eggSaveData.Color = color;
            eggSaveData.Pattern = pattern;
            return eggSaveData;
        }

        public void SetHatchProgress(float progress)
        {
            hatchProgress = Mathf.Clamp01(progress);
        }

        /// <summary>
        /// Hatches: the shell is hidden and the pet shown.
        /// </summary>
        public void ChangeToPet()
        {
            hatchProgress = 1f;
            hasPet = true;
            eggVisual.SetActive(false);
            petVisual.SetActive(true);
        }

        /// <summary>
        /// True once the egg has hatched.
        /// </summary>
        public bool HasPet()
        {
            return hasPet;
        }

        public void SetColor(PetColor color)
        {
            this.color = color;
            foreach (SVGRenderer render in colorRenders)
            {
                render.color = colors[(int)color];
            }
        }

        public void SetPattern(PetPattern pattern)
        {
            this.pattern = pattern;
            foreach (SVGRenderer render in patternRenders)
            {
                render.vectorGraphics = patternArts[(int)pattern];
                render.gameObject.SetActive(pattern != PetPattern.Plain);
            }
        }

        /// <summary>
        /// Puts an egg waiting on the tree into the given state (InActive until it is offered).
        /// </summary>
        public void SetInitializeState(ObjectState state)
        {
            ToggleObject(state);
        }

        private void HandleDragStart(ItemDraggable item)
        {
            draggedEggs.Add(this);
            if (OnEggDrag != null)
            {
                OnEggDrag();
            }
        }

        private void HandleDragEnd(DPDrag drag)
        {
            draggedEggs.Remove(this);
            // Eggs destroyed while dragged (a scene left mid-drag) no longer count.
            draggedEggs.RemoveWhere(egg => egg == null);
            if (draggedEggs.Count == 0 && OnNoEggDragged != null)
            {
                OnNoEggDragged();
            }
        }
    }
}
