// Stand-in for the SVGImporter renderer: it holds what it is told and draws nothing.
using UnityEngine;

namespace SVGImporter
{
    /// <summary>
    /// Shows a vector graphic: it holds the graphic, colour, greying and sorting it is given; nothing is drawn.
    /// </summary>
    public class SVGRenderer : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public SVGAsset vectorGraphics { get; set; }

        public int sortingOrder { get; set; }

        public int sortingLayerID { get; set; }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }

        /// <summary>Whether the graphic is shown greyed out.</summary>
        public bool IsGrey { get; set; }
    }
}
