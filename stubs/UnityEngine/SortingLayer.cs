// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The project's sorting layers, back to front: Background, Default, Foreground, FrontPlan, Dock.
    /// value is the position in that order; id is the layer's fixed id (Default is 0).
    /// </summary>
    public struct SortingLayer
    {
        private static readonly string[] names = { "Background", "Default", "Foreground", "FrontPlan", "Dock" };
        private static readonly int[] ids = { 1001, 0, 1002, 1003, 1004 };

        private int index;

        public int id { get { return ids[index]; } }

        public static SortingLayer[] layers
        {
            get
            {
                SortingLayer[] all = new SortingLayer[names.Length];
                for (int i = 0; i < all.Length; i++)
                {
                    all[i].index = i;
                }
                return all;
            }
        }

        /// <summary>Position of the named layer in the order; 0 for an unknown name.</summary>
        public static int GetLayerValueFromName(string name)
        {
            return Math.Max(Array.IndexOf(names, name), 0);
        }

        public static int GetLayerValueFromID(int id)
        {
            return Math.Max(Array.IndexOf(ids, id), 0);
        }

        /// <summary>Id of the named layer; 0 (Default) for an unknown name.</summary>
        public static int NameToID(string name)
        {
            int i = Array.IndexOf(names, name);
            return i < 0 ? 0 : ids[i];
        }

        public static string IDToName(int id)
        {
            int i = Array.IndexOf(ids, id);
            return i < 0 ? "" : names[i];
        }
    }
}
