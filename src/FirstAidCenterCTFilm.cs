using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// An X-ray film; the printer sets what it shows.
    /// </summary>
    public class FirstAidCenterCTFilm : ItemDraggable
    {
        [SerializeField]
        private SVGRenderer filmRender;
        /// <summary>
        /// Film art indexed by FilmType (None: a blank film).
        /// </summary>
        [SerializeField]
        private SVGAsset[] filmArts;

        public void SetType(FilmType type)
        {
            filmRender.vectorGraphics = filmArts[(int)type];
        }
    }
}
