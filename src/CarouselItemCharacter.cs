/*
 * Wraps a full menu character in a carousel entry and keeps its sprites layered correctly as the
 * carousel scrolls. Create builds the character, parents it under CharParent, scales it by 100 and
 * leaves its animator off. SetItemRendererValues records a base sorting order for every sprite
 * renderer and also lists the customization parts separately. OnItemMoved adds a distance-based
 * depth to each base order. Selection starts delayed animation and voice coroutines that only act
 * if the item is still selected when their delay ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarouselItemCharacter : CarouselItem {
   public CharController charController;
   private SpriteRenderer[] itemRenderers;
   private int[] sortingValues;
   private List<CarouselItemCharacter.SortingDataCPart> sortingDataCParts;

   public CarouselItemCharacter() {
   }

   public GameObject characterObject { get; set; }

   public Animator charAnimator { get; set; }

   public CharacterConfig charConfig { get; set; }

   public VocalAudioController vocalController { get; set; }

   public static CarouselItemCharacter Create(CharacterConfig.CharacterID charID, MenuScreenSelectCharacter menuScreenBase) {
      GameObject original = Resources.Load<GameObject>("Prefabs/Menu/CarouselWidget/CarouselItemCharacter");
      GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
      CarouselItemCharacter carouselItemCharacter = gameObject.GetComponent<CarouselItemCharacter>();
      carouselItemCharacter.itemID = charID;
      carouselItemCharacter.Init(menuScreenBase);
      carouselItemCharacter.charConfig = CharacterCollection.GetCharacterConfig(charID);
      carouselItemCharacter.characterObject = CharacterCollection.CreateMenuCharacter(charID);
      carouselItemCharacter.characterObject.SetActive(true);
      carouselItemCharacter.charAnimator = CalriVel.GetChildByName(carouselItemCharacter.characterObject, "CharSprites").GetComponent<Animator>();
      // Kept off until the item is selected, so unselected characters stay still.
      carouselItemCharacter.charAnimator.enabled = false;
      carouselItemCharacter.charController = carouselItemCharacter.characterObject.GetComponent<CharController>();
      carouselItemCharacter.charController.InitCustomizations();
      // Runs before the character is reparented and scaled, so the sorting orders come from its
      // world z at creation time.
      carouselItemCharacter.SetItemRendererValues();
      carouselItemCharacter.characterObject.transform.parent = CalriVel.GetChildByName(carouselItemCharacter.gameObject, "CharParent").transform;
      carouselItemCharacter.characterObject.transform.localPosition = Vector3.zero;
      carouselItemCharacter.characterObject.transform.localScale = carouselItemCharacter.characterObject.transform.localScale * 100f;
      carouselItemCharacter.vocalController = carouselItemCharacter.characterObject.GetComponent<VocalAudioController>();
      return carouselItemCharacter;
   }

   public void SetItemRendererValues() {
      CalriVel.SetLayerRecursively(this.characterObject, "UI");
      CalriVel.SetSortingLayerNameRecursively(this.characterObject, "Default");
      // itemRenderers and sortingValues are parallel arrays that share the same index.
      this.itemRenderers = this.characterObject.GetComponentsInChildren<SpriteRenderer>();
      this.sortingValues = new int[this.itemRenderers.Length];
      this.sortingDataCParts = new List<CarouselItemCharacter.SortingDataCPart>();

      for (int i = 0; i < this.itemRenderers.Length; i++) {
         SpriteRenderer spriteRenderer = this.itemRenderers[i];
         // Smaller z draws on top: z 0.005 gives 100 - 5 = 95, while z -0.02 gives 100 + 20 = 120.
         int num = 100 - Mathf.RoundToInt(spriteRenderer.transform.position.z * 1000f);
         // Customization points also keep their GameObject, so OnItemMoved can fetch a renderer
         // again if the stored one is gone.
         if (spriteRenderer.GetComponent<CharCustomizationPoint>() != null) {
            CarouselItemCharacter.SortingDataCPart nextCustomizationPart = new CarouselItemCharacter.SortingDataCPart();
            nextCustomizationPart.go = spriteRenderer.gameObject;
            nextCustomizationPart.sortingValue = num;
            nextCustomizationPart.sr = spriteRenderer;
            this.sortingDataCParts.Add(nextCustomizationPart);
         }

         spriteRenderer.sortingOrder = num;
         this.sortingValues[i] = num;
      }
   }

   public override void OnItemSelected(bool isInitialItemSelection) {
      base.OnItemSelected(isInitialItemSelection);
      // The voice line plays only on selections after the initial one.
      if (!isInitialItemSelection) {
         this.StartCoroutine(this.CoroutineStartCharSfxWithDelay(0.5f));
      }

      this.StartCoroutine(this.CoroutineStartAnimationWithDelay(0.25f));
   }

   public override void OnItemDeselected() {
      base.OnItemDeselected();
      this.charAnimator.enabled = false;
   }

   public override void OnItemMoved(float centerDistancePercentage) {
      base.OnItemMoved(centerDistancePercentage);
      int num = this.CalculateDepthAddition(centerDistancePercentage);

      for (int i = 0; i < this.itemRenderers.Length; i++) {
         SpriteRenderer spriteRenderer = this.itemRenderers[i];
         // Renderers destroyed after setup are skipped.
         if (spriteRenderer != null) {
            spriteRenderer.sortingOrder = this.sortingValues[i] + num;
         }
      }

      if (this.priceObject != null && this.priceLabel != null) {
         this.priceLabel.SetSortingOrder(this.priceLabelDepthAddition + num, true);
      }

      if (this.unlockLabelObject != null && this.unlockLeagueLvlLabel != null) {
         this.unlockLeagueLvlLabel.SetSortingOrder(this.priceLabelDepthAddition + num + 100, true);
      }

      // A part whose stored renderer is destroyed is looked up again on its GameObject. Its layer
      // is forced back to Default before its base order plus depth is applied.
      for (int j = 0; j < this.sortingDataCParts.Count; j++) {
         CarouselItemCharacter.SortingDataCPart sortingDataCPart = this.sortingDataCParts[j];
         SpriteRenderer spriteRenderer2 = this.sortingDataCParts[j].sr;
         if (spriteRenderer2 == null) {
            spriteRenderer2 = sortingDataCPart.go.GetComponent<SpriteRenderer>();
         }

         if (spriteRenderer2 != null) {
            spriteRenderer2.sortingLayerName = "Default";
            spriteRenderer2.sortingOrder = sortingDataCPart.sortingValue + num;
         }
      }
   }

   private IEnumerator CoroutineStartCharSfxWithDelay(float delay) {
      yield return new WaitForSeconds(delay);
      // Checked after the delay, so an item scrolled past quickly plays no sound.
      if (this.itemSelected) {
         this.vocalController.PlayVocalSound(VocalAudioController.VocalType.VOCAL_SELECTION, true, 0f);
      }
   }

   private IEnumerator CoroutineStartAnimationWithDelay(float delay) {
      yield return new WaitForSeconds(delay);
      // Deselection only disables the animator and leaves this coroutine running. This check stops
      // a late coroutine from turning the animator back on.
      if (this.itemSelected) {
         this.charAnimator.enabled = true;
         this.charController.PlaySelectMeAnimation();
      }
   }

   /// <summary>
   /// One customization sprite, with its GameObject, its base sorting order and its renderer at
   /// setup time.
   /// </summary>
   public class SortingDataCPart {
      public GameObject go;
      public int sortingValue;
      public SpriteRenderer sr;
   }
}
