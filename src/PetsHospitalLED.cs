/*
 * Loops a display panel that slides in, shows a three-digit counter and a random animal for 5 s,
 * and then slides out. A coroutine started in Start repeats forever: it snaps the panel to
 * startPoint, updates the graphics, and waits MOVE_DURATION for each tween to finish. The counter
 * goes up once per cycle.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using SVGImporter;
using DG.Tweening;
using System.Collections;

namespace DRATEREX.Town.Pets
{
    public class PetsHospitalLED : MonoBehaviour
        {
        private const float MOVE_DURATION = 1f;

        [SerializeField]
        private Transform displayTransform = null;

        [SerializeField]
        private Transform startPoint = null;

        [SerializeField]
        private Transform stopPoint = null;

        [SerializeField]
        private Transform outPoint = null;

        [SerializeField]
        private SVGRenderer[] numberRenders = null;

        [SerializeField]
        private SVGRenderer animalRender = null;

        [SerializeField]
        private SVGAsset[] numberAssets = null;

        [SerializeField]
        private SVGAsset[] animalAssets = null;

        private int currentCount = 0;
        private int previousAnimalIndex = -1;

        private void Start() 
        {
            StartCoroutine(DisPlay());
        }

        private IEnumerator DisPlay()
        {
            while (true)
            {
                displayTransform.localPosition = startPoint.localPosition;
                UpdateDisplay();
                MoveIn();
                // This wait matches the tween length, so the 5 s hold starts once the panel has
                // stopped.
                yield return new WaitForSeconds(MOVE_DURATION);

                yield return new WaitForSeconds(5f);

                MoveOut();

                yield return new WaitForSeconds(MOVE_DURATION);
            }
        }

        private void UpdateDisplay()
        {
            currentCount++;

            // 999 wraps to 0, so at most three digits are shown.
            if (currentCount > 999)
            {
                currentCount = 0;
            }

            // The digits are split by division; for example, 472 gives 4, 7 and 2, so numberAssets
            // needs one entry per digit 0 to 9.
            numberRenders[0].vectorGraphics = numberAssets[currentCount / 100];
            numberRenders[1].vectorGraphics = numberAssets[(currentCount % 100) / 10];
            numberRenders[2].vectorGraphics = numberAssets[currentCount % 10];

            int randomIndex = -1;
            // The loop rerolls until the animal differs from the last one; with a single asset it
            // exits on the first pass.
            do
            {   
                randomIndex = Random.Range(0, animalAssets.Length);
            }
            while (randomIndex == previousAnimalIndex && animalAssets.Length > 1);
            previousAnimalIndex = randomIndex;
            animalRender.vectorGraphics = animalAssets[randomIndex];
        }

        private void MoveIn() 
        {
            displayTransform.DOLocalMove(stopPoint.localPosition, MOVE_DURATION).SetEase(Ease.Linear);
        }

        private void MoveOut()
        {
            displayTransform.DOLocalMove(outPoint.localPosition, MOVE_DURATION).SetEase(Ease.Linear);
        }
    }
}
