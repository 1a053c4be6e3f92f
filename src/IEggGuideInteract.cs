using System;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// A hatching station the egg guide points the player to, one after another.
    /// </summary>
    public interface IEggGuideInteract
    {
        Vector3 GetPosition();
        /// <summary>
        /// The station calls back once the player has used it.
        /// </summary>
        void ListenToInteract(Action<IEggGuideInteract> callback);
        void ToggleHint(bool on);
    }
}
