// Stand-in for the SVGImporter renderer: it holds what it is told and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SVGImporter
{
    public class SVGRenderer : Behaviour
    {
        public Color color { get; set; }
        public SVGAsset vectorGraphics { set { } }
        public int sortingOrder { get; set; }
        public bool IsGrey { set { } }
    }
}
