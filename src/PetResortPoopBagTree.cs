/*
 * Keeps a poop bag hanging on the tree by refilling poopBagArea from poopBagPool. At scene start
 * an empty tree gets a bag at once; after a bag is taken and the area is empty, a new one is
 * placed half a second later.
 */
using UnityEngine;

using DG.Tweening;
using DRATEREX.Town.Core;
using DRATEREX.Town.General;

namespace DRATEREX.Town.Pets
{
	public class PetResortPoopBagTree : SaveableObjectStatic
	{
		[SerializeField]
		private ActionAreaAttach poopBagPool;
		[SerializeField]
		private ActionAreaAttach poopBagArea;
		public override void Initialize()
		{
			base.Initialize();
			if (Application.isPlaying)
			{
				this.poopBagArea.OnItemDetached += OnItemDetached;
				LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
			}
		}
		
		private void OnSceneInitialized()
		{
			// Unsubscribes on the first call, so the initial refill check runs once per scene.
			LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
			if (this.poopBagArea.PossessedObjects.Count <= 0)
			{
                this.PutNewPoopBagOnTree();
			}
		}
		
		private void OnDestroy()
		{
			this.poopBagArea.OnItemDetached -= OnItemDetached;
		}
		
		private void OnItemDetached(ActionAreaAttach area, ItemDraggable item)
		{
			if (this.poopBagArea.PossessedObjects.Count <= 0)
			{
				InvokeHelper.Invoke(PutNewPoopBagOnTree, 0.5f);
			}
		}
		
		/// <summary>
		/// Does nothing when the pool is empty; otherwise moves its first bag onto the tree,
		/// releases it from the pool and lets it attach there.
		/// </summary>
		private void PutNewPoopBagOnTree()
		{
            if (this.poopBagPool.PossessedObjects.Count > 0)
            {
                ItemDraggable poopBag = this.poopBagPool.PossessedObjects[0] as ItemDraggable;
                poopBag.transform.position = this.poopBagArea.transform.position;
				this.poopBagPool.InterruptAction(poopBag);
                poopBag.TryToAttach(null, null, true);
            }
        }
	}
}
