using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// What the town keeps of a saveable object when its scene is left: where it is, whether it is
    /// active, its ObjectState and the area holding it. Subclasses copy it and add their fields.
    /// </summary>
    public class SaveData
    {
        public Vector3 Position;
        public bool Active;
        public ObjectState State;

        /// <summary>
        /// Key (in its scene) of the area holding the item; null for a free object.
        /// </summary>
        public string AreaKey;

        public SaveData()
        {
        }

        protected SaveData(SaveData data)
        {
            Position = data.Position;
            Active = data.Active;
            State = data.State;
            AreaKey = data.AreaKey;
        }
    }
}
