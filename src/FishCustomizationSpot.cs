/*
 * One attachment point on a fish that can show a sprite and hold one spawned object. A
 * hasAttachment flag gates sprite changes. Awake sets the flag when the GameObject already has a
 * SpriteRenderer with a sprite, and CreateAttachmentRenderer sets it and adds a renderer on the
 * Fish sorting layer if none exists. ResetAttachement clears the sprite and the flag again.
 */
using UnityEngine;

public class FishCustomizationSpot : MonoBehaviour
{
    public FishCustomization.AttachmentType attachmentType;

    private SpriteRenderer spriteRenderer;
    [SerializeField]
    public string name = "Attachment Point";
    public Sprite sprite;
    public GameObject obj;

    private GameObject instantiatedObject;
    private bool hasAttachment;

    private void Awake()
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        if (spriteRenderer != null)
        {
            sprite = spriteRenderer.sprite;
            if (sprite != null)
            {
                hasAttachment = true;
            }
        }
    }

    public void SetSprite(Sprite spr)
    {
        if (hasAttachment)
        {
            sprite = spr;
        }
    }

    public void UpdateRenderer()
    {
        if (hasAttachment)
        {
            spriteRenderer.sprite = sprite;
        }
    }

    #region Set/Get
    public void ResetAttachement()
    {
        sprite = null;
        obj = null;

        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = null;
        }

        hasAttachment = false;
    }

    public Sprite GetSprite()
    {
        return sprite;
    }

    public void SetType(FishCustomization.AttachmentType type)
    {
        attachmentType = type;
    }

    public void SetObj(GameObject _obj)
    {
        obj = _obj;
    }

    public void CreateObj()
    {
        // An object is spawned only when one is set, when this spot has not spawned one yet and
        // when the spot has at most one child, so repeated SetAttachment calls do not stack
        // copies.
        if (obj != null
            && instantiatedObject == null
            && transform.childCount <= 1)
        {
            instantiatedObject = Instantiate<GameObject>(obj);
            instantiatedObject.transform.parent = this.transform;
            // The copy is placed on the spot's origin.
            instantiatedObject.transform.localPosition = Vector3.zero;
            instantiatedObject.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
        }
    }

    public void CreateAttachmentRenderer()
    {
        hasAttachment = true;

        if (spriteRenderer == null)
        {
            spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            spriteRenderer.sortingLayerName = "Fish";
            spriteRenderer.sortingOrder = 0;
            // A newly added renderer has no sprite, so this leaves sprite null until SetSprite
            // assigns one.
            sprite = spriteRenderer.sprite;
        }
    }
    #endregion
}
