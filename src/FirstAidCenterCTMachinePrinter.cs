/*
 * Runs a CT scanner: a separate stand slot scans whatever is placed on it, and this area holds the
 * film to be printed. When an item settles on the stand, a film type is chosen from what the item
 * is, and the screen turns on with the animal or pet animation and a looping scan line. When the
 * item leaves, the film type is reset and the screen turns off. A touch prints only while the
 * stand is occupied. The first held film takes the film type, slides from the print start point to
 * the print end point over one second, and is then released and reattached. With no film held, a
 * fail effect and a red notice show for one second instead.
 */
using UnityEngine;
using DG.Tweening;
using DPCommon;
using System;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using DRATEREX.Town.Holiday;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterCTMachinePrinter : ActionAreaAttach
    {
        [SerializeField] private ActionAreaAttachSlot standArea;

        [SerializeField] private GameObject screenON;
        [SerializeField] private GameObject buttonOn;

        [SerializeField] private Transform line;
        [SerializeField] private Transform lineStartPoint;
        [SerializeField] private Transform lineEndPoint;

        [SerializeField] private Transform printStartPoint;
        [SerializeField] private Transform printEndPoint;

        [SerializeField] private StreetSVGAnimator animalAnimator;
        [SerializeField] private StreetSVGAnimator petAnimator;

        [SerializeField] private EffectController failEffect;
        [SerializeField] private GameObject redNotice;
        /// <summary>
        /// The looping scan-line tween; it is created when the screen turns on and killed when it
        /// turns off.
        /// </summary>
        private Sequence lineSequence;

        /// <summary>
        /// While this tween is active a print is in progress, and further touches are ignored.
        /// </summary>
        private Tweener printTween;

        protected override void OnDestroy()
        {
            // Killing the tweens keeps them from moving objects after this area is destroyed.
            base.OnDestroy();
            if (lineSequence != null)
                lineSequence.Kill();
            if (printTween != null)
                printTween.Kill();
        }

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Removing before adding keeps repeated Initialize calls from subscribing twice.
                standArea.OnItemInPosition -= OnItemInStandArea;
                standArea.OnItemInPosition += OnItemInStandArea;

                standArea.OnItemDetached -= OnItemLeave;
                standArea.OnItemDetached += OnItemLeave;
            }
        }

        public void OnTouch()
        {

            if (standArea.IsSlotTaken())
            {
                PrintFilm();
            }
        }
        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            // A film placed in the printer is hidden until it is printed.
            itemDraggable.ToggleObject(ObjectState.InActiveAndHiding);
        }

        /// <summary>
        /// The last scanned type; reset to None when the item leaves.
        /// </summary>
        FilmType filmType = FilmType.None;
        private void OnItemInStandArea(ActionAreaAttach area, ItemDraggable item)
        {
            // A wrapped item leaves the screen and the current filmType unchanged.
            if (item.IsWrapped())
                return;

            // An Animal gets the animal screen, while wild animals and pets get the pet screen;
            // any other item changes nothing.
            if (item is Animal)
            {
                ToggleScreen(true, true);

                filmType = FilmType.Animal;

            }
            else if (item is ItemWildAnimal
                     || item is ItemPet)
            {
                ToggleScreen(true, false);

                // Wild animals and pets default to Pet; among wild animals only Cockatoo,
                // Woodpecker and Owl become Bird, and the other listed types stay Pet.
                filmType = FilmType.Pet;
                if (item is ItemWildAnimal)
                {
                    ItemWildAnimal wildAnimal = (ItemWildAnimal)item;

                    switch (wildAnimal.WildAnimalType)
                    {
                        case WildAnimalTypes.Butterfly1:
                            break;
                        case WildAnimalTypes.Butterfly2:
                            break;
                        case WildAnimalTypes.Cockatoo:
                            filmType = FilmType.Bird;
                            break;
                        case WildAnimalTypes.Woodpecker:
                            filmType = FilmType.Bird;
                            break;
                        case WildAnimalTypes.Bee:
                            break;
                        case WildAnimalTypes.Ladybug:
                            break;
                        case WildAnimalTypes.Penguin:
                            break;
                        case WildAnimalTypes.Alien:
                            break;
                        case WildAnimalTypes.Owl:
                            filmType = FilmType.Bird;
                            break;
                    }
                }
                else if (item is ItemPet)
                {
                    ItemPet pet = (ItemPet)item;

                    // The lowercased pet type name is matched by substring in a fixed order and
                    // the first match wins, so a name containing both "bird" and "dragon" becomes
                    // Bird; "toto" or "unicorn" gives Unicorn, and no match leaves Pet.
                    var petTypeName = pet.PetVisual.GetPetType().ToString().ToLower();

                    if (petTypeName.Contains("bird"))
                    {
                        filmType = FilmType.Bird;
                    }
                    else if (petTypeName.Contains("chicken"))
                    {
                        filmType = FilmType.Chicken;
                    }
                    else if (petTypeName.Contains("toto")
                             || petTypeName.Contains("unicorn"))
                    {
                        filmType = FilmType.Unicorn;
                    }
                    else if (petTypeName.Contains("dragon"))
                    {
                        filmType = FilmType.Dragon;
                    }
                    else if (petTypeName.Contains("snake"))
                    {
                        filmType = FilmType.Snake; 
                    }
                    else if (petTypeName.Contains("crab"))
                    {
                        filmType = FilmType.Crab;
                    }
                }

            }
        }

        private void OnItemLeave(ActionAreaAttach area, ItemDraggable item)
        {
            filmType = FilmType.None;
            ToggleScreen(false, false);
        }

        private void ToggleScreen(bool isOn, bool isAnimal)
        {
            if (isOn)
            {
                if (isAnimal)
                {
                    animalAnimator.Restart();
                }
                else
                {
                    petAnimator.Restart();
                }

                // Only one of the two screen animators is visible at a time.
                animalAnimator.gameObject.SetActive(isAnimal);
                petAnimator.gameObject.SetActive(!isAnimal);

                // The line is reset to the start height, then moves to the end point's local Y and
                // back, 1.5 s each way with a 0.2 s delay before each leg, and repeats forever.
                line.position = line.position.CopyChangeY(lineStartPoint.position.y);
                lineSequence = DOTween.Sequence();
                lineSequence.Append(line.DOLocalMoveY(lineEndPoint.localPosition.y, 1.5f).SetEase(Ease.Linear).SetDelay(0.2f));
                lineSequence.Append(line.DOLocalMoveY(lineStartPoint.localPosition.y, 1.5f).SetEase(Ease.Linear).SetDelay(0.2f));
                lineSequence.SetLoops(-1);
            }
            else
            {
                // Turning the screen off also clears any fail notice still showing.
                lineSequence.Kill();
                lineSequence = null;
                HidePrintFailNotice();
            }

            screenON.SetActive(isOn);

            if (isOn)
            {
                LocalSceneManager.Instance.SoundPlayer.Play("FirstAidCenter_CTMachine_Running_Loop", transform);
            }
            else
            {
                // The running loop is stopped by name, then the power-off sound plays.
                LocalSceneManager.Instance.SoundPlayer.Stop("FirstAidCenter_CTMachine_Running_Loop");
                LocalSceneManager.Instance.SoundPlayer.Play("FirstAidCenter_CTMachine_Off", transform);
            }
        }

        private void PrintFilm()
        {
            if (printTween == null || !printTween.IsActive())
            {
                if (possessedObjects.Count > 0)
                {
                    // Assumes the first held object is a FirstAidCenterCTFilm.
                    var film = possessedObjects[0] as FirstAidCenterCTFilm;
                    film.SetType(filmType);
                    // The film is set inactive while it slides to the print end point over one
                    // second.
                    film.ToggleObject(ObjectState.InActive);
                    film.transform.position = film.transform.position.CopyChangeY(printStartPoint.position.y);
                    printTween = film.transform.DOMoveY(printEndPoint.position.y, 1).SetEase(Ease.Linear);
                    printTween.OnComplete(() => OnPrintFinished(film));
                    buttonOn.SetActive(true);
                    LocalSceneManager.Instance.SoundPlayer.Play("FirstAidCenter_CTMachine_On", transform);
                }
                else if (!failEffect.isPlaying())
                {
                    failEffect.Play(0);
                    redNotice.SetActive(true);
                    InvokeHelper.Invoke(() => HidePrintFailNotice(), 1);
                }
            }
        }

        private void HidePrintFailNotice()
        {
            failEffect.Stop();
            redNotice.SetActive(false);
        }

        private void OnPrintFinished(ItemDraggable item)
        {
            // The film is handed back through InterruptAction and TryToAttach before it is shown,
            // and the button light goes off.
            InterruptAction(item);
            item.TryToAttach();
            item.ToggleObject(ObjectState.Active);
            buttonOn.SetActive(false);
        }
    }
}
