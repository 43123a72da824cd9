/*
 * Builds and animates one character-customization entry in a selection carousel. Create loads the
 * prefab, shows the item's icon sprite on CustomIcon, scales the icon and the StarContainer by
 * 100, and records the icon's resting position and the container's scale. Selecting the item
 * starts two self-restarting coroutines. One bobs the icon around its rest position and the other
 * spins the star inside the container. It then reports the group, the item and its lock state to
 * MenuScreenSelectCharacter. Deselecting stops both coroutines by name and disables their tweens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarouselItemCharCustom : CarouselItem {
   private CharCustomizationManager.CharCustomGroupID groupID;
   private GameObject customIcon;
   private GameObject starContainer;
   private GameObject star;
   private MenuScreenSelectCharacter menuScreenSelChar;
   private TweenPosition tweenItemPos;
   private TweenRotation tweenStarRotation;
   private Vector3 offsetPosition;
   private Vector3 startStarScale;

   public CarouselItemCharCustom() {
   }

   public static CarouselItemCharCustom Create(CharCustomizationManager.CharCustomGroupID groupID, ItemConfigurations.CharacterCustomization charCustomID, MenuScreenSelectCharacter menuScreenSelChar) {
      GameObject original = Resources.Load<GameObject>("Prefabs/Menu/CarouselWidget/CarouselItemCharCustom");
      GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
      CarouselItemCharCustom carouselItemCharCustom = gameObject.GetComponent<CarouselItemCharCustom>();
      carouselItemCharCustom.itemID = charCustomID;
      carouselItemCharCustom.Init(menuScreenSelChar);
      carouselItemCharCustom.groupID = groupID;
      carouselItemCharCustom.menuScreenSelChar = menuScreenSelChar;
      carouselItemCharCustom.customIcon = CalriVel.GetChildByName(carouselItemCharCustom.gameObject, "CustomIcon");
      SpriteRenderer component = carouselItemCharCustom.customIcon.GetComponent<SpriteRenderer>();
      component.sprite = Singleton<ItemManager>.SharedInstance().GetItemConfig(charCustomID).iconSprite;
      carouselItemCharCustom.customIcon.transform.localScale = carouselItemCharCustom.customIcon.transform.localScale * 100f;
      // Same rest-position formula as the icon's layout elsewhere: unscaled half-size minus the
      // centre times 100. A sprite 4 high centred at y 0.05 gives 2 - 5 = -3.
      carouselItemCharCustom.offsetPosition.x = carouselItemCharCustom.customIcon.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2f - carouselItemCharCustom.customIcon.GetComponent<SpriteRenderer>().sprite.bounds.center.x * 100f;
      carouselItemCharCustom.offsetPosition.y = carouselItemCharCustom.customIcon.GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2f - carouselItemCharCustom.customIcon.GetComponent<SpriteRenderer>().sprite.bounds.center.y * 100f;
      carouselItemCharCustom.offsetPosition.z = carouselItemCharCustom.customIcon.transform.localPosition.z;
      carouselItemCharCustom.customIcon.transform.localPosition = carouselItemCharCustom.offsetPosition;
      carouselItemCharCustom.starContainer = CalriVel.GetChildByName(carouselItemCharCustom.gameObject, "StarContainer");
      carouselItemCharCustom.star = CalriVel.GetChildByName(carouselItemCharCustom.starContainer, "Star");
      carouselItemCharCustom.starContainer.transform.localScale = carouselItemCharCustom.starContainer.transform.localScale * 100f;
      // Captured after the 100x scaling, so it holds the enlarged scale.
      carouselItemCharCustom.startStarScale = carouselItemCharCustom.starContainer.transform.localScale;
      return carouselItemCharCustom;
   }

   private IEnumerator CoroutineRunItemAnimation() {
      if ((int)this.itemID == 100000) {
         yield break;
      } else {
         float duration = 2f;
         // Starting from the rest height halves the first move to 1 second; the star's spin runs
         // on its own coroutine and is not tied to this timing.
         if (this.customIcon.transform.localPosition.y == this.offsetPosition.y) {
            duration *= 0.5f;
         }

         Vector3 newPos;
         // At or above rest the icon heads 4.9 to 7 units down, otherwise 4.9 to 7 units up, so
         // successive steps alternate direction.
         if (this.customIcon.transform.localPosition.y >= this.offsetPosition.y) {
            newPos = new Vector3(this.offsetPosition.x, this.offsetPosition.y + UnityEngine.Random.Range(-4.9f, -7f), 0f);
         } else {
            newPos = new Vector3(this.offsetPosition.x, this.offsetPosition.y + UnityEngine.Random.Range(4.9f, 7f), 0f);
         }

         // Each step replaces tweenItemPos with the newly begun tween, so OnItemDeselected
         // disables the most recent one.
         this.tweenItemPos = TweenPosition.Begin(this.customIcon, duration, newPos);
         yield return new WaitForSeconds(duration);
         this.StartCoroutine("CoroutineRunItemAnimation");
      }
   }

   private IEnumerator CoroutineRunFXRotation() {
      if ((int)this.itemID == 100000) {
         yield break;
      } else {
         // The star turns a full 0 to 360 degrees every 4 seconds. Each cycle restarts from 0, so
         // the spin is continuous and does not depend on the icon's bob.
         this.tweenStarRotation = UITweener.Begin<TweenRotation>(this.star, 4f);
         this.tweenStarRotation.from = Vector3.zero;
         this.tweenStarRotation.to = new Vector3(0f, 0f, 360f);
         yield return new WaitForSeconds(4f);
         this.StartCoroutine("CoroutineRunFXRotation");
      }
   }

   public override void OnItemSelected(bool isInitialItemSelection) {
      base.OnItemSelected(isInitialItemSelection);
      this.StartCoroutine("CoroutineRunItemAnimation");
      // Both chains run side by side. They must be started by string name for the StopCoroutine
      // calls in OnItemDeselected to end them.
      this.StartCoroutine("CoroutineRunFXRotation");
      this.menuScreenSelChar.OnCharCustomItemSelected(this.groupID, (ItemConfigurations.CharacterCustomization)(int)this.itemID, this.locked);
   }

   public override void OnItemDeselected() {
      base.OnItemDeselected();
      this.StopCoroutine("CoroutineRunItemAnimation");
      this.StopCoroutine("CoroutineRunFXRotation");
      if (this.tweenItemPos != null) {
         this.tweenItemPos.enabled = false;
      }

      if (this.tweenStarRotation != null) {
         this.tweenStarRotation.enabled = false;
      }
   }

   public override void OnItemUnlocked() {
      this.menuScreenSelChar.OnCharCustomItemSelected(this.groupID, (ItemConfigurations.CharacterCustomization)(int)this.itemID, this.locked);
   }

   public override void OnItemMoved(float centerDistancePercentage) {
      base.OnItemMoved(centerDistancePercentage);
      int num = this.CalculateDepthAddition(centerDistancePercentage);
      if (this.priceObject != null && this.priceLabel != null) {
         this.priceLabel.SetSortingOrder(this.priceLabelDepthAddition + num, true);
      }

      if (this.unlockLabelObject != null && this.unlockLeagueLvlLabel != null) {
         // Here the unlock label sits 200 sorting orders above the price label.
         this.unlockLeagueLvlLabel.SetSortingOrder(this.priceLabelDepthAddition + num + 200, true);
      }
   }
}
