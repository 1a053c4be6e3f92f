using System.Collections.Generic;
using SVGImporter;
using UnityEngine;
using UnityEngine.Rendering;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An object of the scene whose state the town keeps when the scene is left. Its own parts are
    /// the components under it, up to the next saveable object down (the items held in its areas
    /// are their own objects).
    /// </summary>
    public class SaveableObject : ObjectInitializer
    {
        private ObjectState objectState = ObjectState.Active;
        private readonly List<Component> switchedOffColliders = new List<Component>();
        private readonly List<Component> hiddenRenderers = new List<Component>();

        /// <summary>
        /// Takes back the saved state: active flag, ObjectState, position and, for an item, the area
        /// holding it (free items go to the scene root).
        /// </summary>
        public virtual void ApplySaveData(SaveData data)
        {
            gameObject.SetActive(data.Active);
            ToggleObject(data.State);
            transform.position = data.Position;
            ItemDraggable item = this as ItemDraggable;
            if (item == null)
            {
                return;
            }
            ActionArea area = LocalSceneManager.Instance.Find(data.AreaKey) as ActionArea;
            if (area == item.CurrentArea)
            {
                return;
            }
            if (item.CurrentArea != null)
            {
                item.CurrentArea.InterruptAction(item);
            }
            if (area != null)
            {
                area.TriggerAction(item, false, data.Position);
            }
            else
            {
                LocalSceneManager.Instance.NotifyOrphanItem(item);
            }
        }

        public virtual SaveData GetSaveData()
        {
            ItemDraggable item = this as ItemDraggable;
            return new SaveData
            {
                Position = transform.position,
                Active = gameObject.activeSelf,
                State = objectState,
                AreaKey = item != null ? LocalSceneManager.Instance.KeyOf(item.CurrentArea) : null
            };
        }

        /// <summary>
        /// Active: its colliders and renderers work again; InActive and InActiveAndShowing: shown,
        /// colliders off; InActiveAndHiding: renderers and colliders off. Only parts that were on are
        /// switched off, and only those are switched back on. Its areas' colliders are left on (an area
        /// has its own state, ToggleArea), so baked food can still land on a shut-in mould.
        /// withChildren: the items held in its areas follow.
        /// </summary>
        public void ToggleObject(ObjectState state, bool withChildren = false)
        {
            objectState = state;
            Switch(new List<Component>(OwnParts<Collider2D>().FindAll(c => c.GetComponent<ActionArea>() == null)), switchedOffColliders, state == ObjectState.Active);
            List<Component> renderers = new List<Component>(OwnParts<Renderer>());
            renderers.AddRange(OwnParts<SVGRenderer>());
            Switch(renderers, hiddenRenderers, state != ObjectState.InActiveAndHiding);
            if (withChildren)
            {
                foreach (ActionAreaAttach area in GetSaveableAreas())
                {
                    foreach (SaveableObject held in area.PossessedObjects)
                    {
                        held.ToggleObject(state, true);
                    }
                }
            }
        }

        /// <summary>
        /// The areas that belong to this object (not those of the items it holds).
        /// </summary>
        public List<ActionAreaAttach> GetSaveableAreas()
        {
            return OwnParts<ActionAreaAttach>();
        }

        /// <summary>
        /// The position in SortingLayer.layers of its sorting layer (its SortingGroup's, or its first
        /// renderer's).
        /// </summary>
        public int GetSortingLayerValue()
        {
            SortingGroup group = GetComponent<SortingGroup>();
            if (group != null)
            {
                return SortingLayer.GetLayerValueFromID(group.sortingLayerID);
            }
            Component first = FirstRenderer();
            return first == null ? 0 : SortingLayer.GetLayerValueFromID(first is Renderer ? ((Renderer)first).sortingLayerID : ((SVGRenderer)first).sortingLayerID);
        }

        /// <summary>
        /// Its sorting order (its SortingGroup's, or its first renderer's).
        /// </summary>
        public int GetOrderInLayer()
        {
            SortingGroup group = GetComponent<SortingGroup>();
            if (group != null)
            {
                return group.sortingOrder;
            }
            Component first = FirstRenderer();
            return first == null ? 0 : first is Renderer ? ((Renderer)first).sortingOrder : ((SVGRenderer)first).sortingOrder;
        }

        /// <summary>
        /// Puts it in the layer at that position of SortingLayer.layers at that order: its
        /// SortingGroup, or all its renderers, shifted together so they keep their order among them.
        /// </summary>
        public void SetSortingLayerValueAndOrder(int layerValue, int order)
        {
            int layerId = SortingLayer.layers[layerValue].id;
            SortingGroup group = GetComponent<SortingGroup>();
            if (group != null)
            {
                group.sortingLayerID = layerId;
                group.sortingOrder = order;
                return;
            }
            int shift = order - GetOrderInLayer();
            foreach (Renderer r in OwnParts<Renderer>())
            {
                r.sortingLayerID = layerId;
                r.sortingOrder += shift;
            }
            foreach (SVGRenderer r in OwnParts<SVGRenderer>())
            {
                r.sortingLayerID = layerId;
                r.sortingOrder += shift;
            }
        }

        private Component FirstRenderer()
        {
            List<Component> renderers = new List<Component>(OwnParts<SVGRenderer>());
            renderers.AddRange(OwnParts<Renderer>());
            return renderers.Count > 0 ? renderers[0] : null;
        }

        /// <summary>
        /// Components of type T under this object, not going into other saveable objects.
        /// </summary>
        private List<T> OwnParts<T>() where T : Component
        {
            List<T> found = new List<T>();
            CollectParts(transform, found);
            return found;
        }

        private static void CollectParts<T>(Transform t, List<T> found) where T : Component
        {
            found.AddRange(t.GetComponents<T>());
            foreach (Transform child in t)
            {
                if (child.GetComponent<SaveableObject>() == null)
                {
                    CollectParts(child, found);
                }
            }
        }

        /// <summary>
        /// Switches the parts off (remembering those it switched off), or back on.
        /// </summary>
        private static void Switch(List<Component> parts, List<Component> switchedOff, bool on)
        {
            if (on)
            {
                foreach (Component part in switchedOff)
                {
                    SetEnabled(part, true);
                }
                switchedOff.Clear();
                return;
            }
            foreach (Component part in parts)
            {
                if (part is Behaviour behaviour ? behaviour.enabled : ((Renderer)part).enabled)
                {
                    SetEnabled(part, false);
                    switchedOff.Add(part);
                }
            }
        }

        private static void SetEnabled(Component part, bool on)
        {
            if (part is Behaviour behaviour)
            {
                behaviour.enabled = on;
            }
            else
            {
                ((Renderer)part).enabled = on;
            }
        }
    }
}
