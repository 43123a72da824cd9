/*
 * Builds and drives one boat-customization entry in a selection carousel. Create instantiates the
 * prefab, puts the item's icon sprite on the CustomIcon child, scales the icon, star and
 * background by 100 and stores the icon's resting position in offsetPosition. While the item is
 * selected, CoroutineRunItemAnimation bobs the icon around that resting position and spins the
 * star, restarting itself by name after each step. OnItemDeselected stops it by that same name and
 * disables both tweens. Selecting and unlocking both report the group, the item and its lock state
 * to the owning MenuScreenSelectBoat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarouselItemBoatCustom : CarouselItem {
   private BoatCustomizationManager.BoatCustomGroupID groupID;
   private GameObject customIcon;
   private GameObject star;
   private MenuScreenSelectBoat menuScreenSelBoat;
   private TweenPosition tweenItemPos;
   private TweenRotation tweenStarRotation;
   private Vector3 offsetPosition;
   private string unlockContitionName;

   public CarouselItemBoatCustom() {
   }

   public static CarouselItemBoatCustom Create(BoatCustomizationManager.BoatCustomGroupID groupID, ItemConfigurations.BoatCustomization boatCustomID, MenuScreenSelectBoat menuScreenSelBoat) {
      GameObject original = Resources.Load<GameObject>("Prefabs/Menu/CarouselWidget/CarouselItemBoatCustom");
      GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
      CarouselItemBoatCustom carouselItemBoatCustom = gameObject.GetComponent<CarouselItemBoatCustom>();
      carouselItemBoatCustom.itemID = boatCustomID;
      carouselItemBoatCustom.Init(menuScreenSelBoat);
      carouselItemBoatCustom.groupID = groupID;
      carouselItemBoatCustom.menuScreenSelBoat = menuScreenSelBoat;
      carouselItemBoatCustom.customIcon = CalriVel.GetChildByName(carouselItemBoatCustom.gameObject, "CustomIcon");
      SpriteRenderer component = carouselItemBoatCustom.customIcon.GetComponent<SpriteRenderer>();
      component.sprite = Singleton<ItemManager>.SharedInstance().GetItemConfig(boatCustomID).iconSprite;
      carouselItemBoatCustom.customIcon.transform.localScale = carouselItemBoatCustom.customIcon.transform.localScale * 100f;
      // The resting position combines the unscaled half-size with the centre scaled by 100: a
      // sprite 2 wide centred at x 0.1 gives 1 - 10 = -9.
      carouselItemBoatCustom.offsetPosition.x = component.sprite.bounds.size.x / 2f - component.sprite.bounds.center.x * 100f;
      carouselItemBoatCustom.offsetPosition.y = component.sprite.bounds.size.y / 2f - component.sprite.bounds.center.y * 100f;
      carouselItemBoatCustom.offsetPosition.z = carouselItemBoatCustom.customIcon.transform.localPosition.z;
      carouselItemBoatCustom.customIcon.transform.localPosition = carouselItemBoatCustom.offsetPosition;
      carouselItemBoatCustom.star = CalriVel.GetChildByName(carouselItemBoatCustom.gameObject, "Star");
      carouselItemBoatCustom.star.transform.localScale = carouselItemBoatCustom.star.transform.localScale * 100f;
      CalriVel.GetChildByName(carouselItemBoatCustom.gameObject, "BGBlue").transform.localScale *= 100f;
      return carouselItemBoatCustom;
   }

   private IEnumerator CoroutineRunItemAnimation() {
      // An item whose ID is 100000 stays still; the coroutine ends without starting any tween.
      if ((int)this.itemID == 100000) {
         yield break;
      } else {
         float duration = 2f;
         float rotationFactor = 1f;
         // A step that starts at the resting height is a half move: duration 2 becomes a 1-second
         // tween and the star turns 89.75 degrees instead of 179.5. Deselection only disables the
         // tweens, so the icon can stop off its rest height, and then the next selection's first
         // step runs at full length.
         if (this.customIcon.transform.localPosition.y == this.offsetPosition.y) {
            rotationFactor = 0.5f;
            duration *= 0.5f;
         }

         Vector3 newPos;
         // The icon alternates sides. At or above rest it heads 4.9 to 7 units below, otherwise
         // 4.9 to 7 units above. The target's z is 0, not offsetPosition.z.
         if (this.customIcon.transform.localPosition.y >= this.offsetPosition.y) {
            newPos = new Vector3(this.offsetPosition.x, this.offsetPosition.y + UnityEngine.Random.Range(-4.9f, -7f), 0f);
         } else {
            newPos = new Vector3(this.offsetPosition.x, this.offsetPosition.y + UnityEngine.Random.Range(4.9f, 7f), 0f);
         }

         this.tweenItemPos = TweenPosition.Begin(this.customIcon, duration, newPos);
         this.tweenStarRotation = UITweener.Begin<TweenRotation>(this.star, duration);
         this.tweenStarRotation.from = this.star.transform.localRotation.eulerAngles;
         // The turn is added to the star's current angle, so every step keeps rotating it the same
         // way rather than swinging back.
         this.tweenStarRotation.to = new Vector3(0f, 0f, this.star.transform.localRotation.eulerAngles.z + 179.5f * rotationFactor);
         yield return new WaitForSeconds(duration);
         // Restarted by string name so that StopCoroutine with the same name in OnItemDeselected
         // can end the chain.
         this.StartCoroutine("CoroutineRunItemAnimation");
      }
   }

   public override void OnItemSelected(bool isInitialItemSelection) {
      base.OnItemSelected(isInitialItemSelection);
      this.StartCoroutine("CoroutineRunItemAnimation");
      // The stored item ID is cast back through int to the boat customization enum before it goes
      // to the menu.
      this.menuScreenSelBoat.OnBoatCustomItemSelected(this.groupID, (ItemConfigurations.BoatCustomization)(int)this.itemID, this.locked);
   }

   public override void OnItemDeselected() {
      base.OnItemDeselected();
      this.StopCoroutine("CoroutineRunItemAnimation");
      if (this.tweenItemPos != null) {
         this.tweenItemPos.enabled = false;
      }

      if (this.tweenStarRotation != null) {
         this.tweenStarRotation.enabled = false;
      }
   }

   /// <summary>
   /// Only re-sends the selection to the menu so it sees the current locked value.
   /// </summary>
   public override void OnItemUnlocked() {
      this.menuScreenSelBoat.OnBoatCustomItemSelected(this.groupID, (ItemConfigurations.BoatCustomization)(int)this.itemID, this.locked);
   }

   public override void OnItemMoved(float centerDistancePercentage) {
      base.OnItemMoved(centerDistancePercentage);
      int num = this.CalculateDepthAddition(centerDistancePercentage);
      if (this.priceObject != null && this.priceLabel != null) {
         this.priceLabel.SetSortingOrder(this.priceLabelDepthAddition + num, true);
      }

      if (this.unlockLabelObject != null && this.unlockLeagueLvlLabel != null) {
         // The unlock label is placed 100 sorting orders above the price label, so it draws over
         // it at every carousel distance.
         this.unlockLeagueLvlLabel.SetSortingOrder(this.priceLabelDepthAddition + num + 100, true);
      }
   }
}
