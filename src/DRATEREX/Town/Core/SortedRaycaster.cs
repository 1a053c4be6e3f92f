using System.Collections.Generic;
using System.Linq;
using SVGImporter;
using UnityEngine;
using UnityEngine.Rendering;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// What lies under a world point: the components of the objects whose enabled 2D colliders contain
    /// it, in any order or topmost first as drawn.
    /// </summary>
    public static class SortedRaycaster
    {
        /// <summary>
        /// Components T on the objects under the point; true if any. layerMask is not used: the engine
        /// stand-in has no object layers (the game passes -1, every layer).
        /// </summary>
        public static bool RaycastForwardUnsorted<T>(Vector3 position, int layerMask, out List<T> results)
        {
            return Collect(Physics2D.OverlapPointAll(position), out results);
        }

        /// <summary>
        /// As RaycastForwardUnsorted, topmost object first: sorting layer value, then order in layer of
        /// the outermost SortingGroup over it (else of its nearest renderer), then of its nearest renderer
        /// (Renderer or SVGRenderer on it or a parent), then the lowest z.
        /// </summary>
        public static bool RaycastForward<T>(Vector3 position, int layerMask, out List<T> results)
        {
            return Collect(Physics2D.OverlapPointAll(position).OrderByDescending(SortKey), out results);
        }

        private static bool Collect<T>(IEnumerable<Collider2D> colliders, out List<T> results)
        {
            results = new List<T>();
            foreach (Collider2D collider in colliders)
            {
                foreach (T component in collider.GetComponents<T>())
                {
                    if (!results.Contains(component))
                    {
                        results.Add(component);
                    }
                }
            }
            return results.Count > 0;
        }

        private static (int, int, int, int, float) SortKey(Collider2D collider)
        {
            (int, int)? group = null;
            (int, int)? renderer = null;
            for (Transform level = collider.transform; level != null; level = level.parent)
            {
                SortingGroup sortingGroup = level.GetComponent<SortingGroup>();
                if (sortingGroup != null)
                {
                    group = (SortingLayer.GetLayerValueFromID(sortingGroup.sortingLayerID), sortingGroup.sortingOrder);
                }
                if (renderer == null)
                {
                    renderer = RendererSorting(level);
                }
            }
            (int, int) inner = renderer ?? (0, 0);
            (int, int) outer = group ?? inner;
            return (outer.Item1, outer.Item2, inner.Item1, inner.Item2, -collider.transform.position.z);
        }

        private static (int, int)? RendererSorting(Transform level)
        {
            Renderer renderer = level.GetComponent<Renderer>();
            if (renderer != null)
            {
                return (SortingLayer.GetLayerValueFromID(renderer.sortingLayerID), renderer.sortingOrder);
            }
            SVGRenderer svgRenderer = level.GetComponent<SVGRenderer>();
            if (svgRenderer != null)
            {
                return (SortingLayer.GetLayerValueFromID(svgRenderer.sortingLayerID), svgRenderer.sortingOrder);
            }
            return null;
        }
    }
}
