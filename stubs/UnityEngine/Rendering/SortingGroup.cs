// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class SortingGroup : UnityEngine.Behaviour
    {
        public int sortingLayerID { set { } }
        public string sortingLayerName { set { } }
        public int sortingOrder { set { } }
    }
}
