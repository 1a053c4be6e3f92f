// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
namespace UnityEngine
{
    /// <summary>
    /// Something drawn: whether it is shown, its material (its own instance) and its sorting layer and order.
    /// Nothing is drawn.
    /// </summary>
    public class Renderer : Component
    {
        private Material ownMaterial;

        public bool enabled { get; set; } = true;

        public Material material
        {
            get { return ownMaterial ?? (ownMaterial = new Material { name = name }); }
            set { ownMaterial = value; }
        }

        public int sortingLayerID { get; set; }

        public int sortingOrder { get; set; }

        internal override void AfterClone()
        {
            if (ownMaterial != null)
            {
                ownMaterial = new Material(ownMaterial);
            }
        }
    }
}
