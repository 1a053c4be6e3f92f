/*
 * Runs two inspector-assigned UnityEvents in play mode: InitialAction during Initialize after the
 * base setup, and SceneInitializeAction once when the scene reports it is initialized.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using UnityEngine.Events;

namespace DRATEREX.Town.Pets
{
    public class ObjectInitializeHelper : ObjectInitializer 
    { 
        [SerializeField]
        private UnityEvent InitialAction = null;

        [SerializeField]
        private UnityEvent SceneInitializeAction = null;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                if (InitialAction != null)
                {
                    InitialAction.Invoke();
                }

                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        private void OnSceneInitialized()
        {
            // The handler unsubscribes itself so the scene action fires only once.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;

            if (SceneInitializeAction != null)
            {
                SceneInitializeAction.Invoke();
            }
        }
    }
}
