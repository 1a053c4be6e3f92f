// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
namespace UnityEngine.Rendering
{
    /// <summary>
    /// Sorts the renderers under it together: it holds its sorting layer and order.
    /// </summary>
    public class SortingGroup : Behaviour
    {
        public int sortingLayerID { get; set; }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }

        public int sortingOrder { get; set; }
    }
}
