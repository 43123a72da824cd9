/*
 * Puts outfits on a fish and takes them off through its FishCustomizationSpot children, grouped by
 * attachment type. The spots are gathered from the hierarchy in Awake, which also runs in edit
 * mode, and GetAttachmentPoints refills the array if it is null. SetAttachment gives every spot of
 * a type a renderer, a sprite and a spawned object. The ClearCustomization overloads reset all
 * spots or only the spots of one type, and the other getters copy each spot's data into arrays
 * that parallel attachmentPoints.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FishCustomization : MonoBehaviour
{
	/// <summary>
	/// NONE is zero, so it is the value of any spot whose type was never set.
	/// </summary>
	public enum AttachmentType {NONE = 0, HAT, NECK, TAIL, HAND, MASK}
	
	[SerializeField]
	public FishCustomizationSpot[] attachmentPoints;
	
    public AttachmentType[] attachmentTypes;
    public Sprite[] sprites;
    public GameObject[] objects;

	void Awake()
	{
		attachmentPoints = this.transform.GetComponentsInChildren<FishCustomizationSpot>();
	}

	#region Get Functions
	public FishCustomizationSpot[] GetAttachmentPoints()
	{
		if (attachmentPoints == null)
		{
			attachmentPoints = this.transform.GetComponentsInChildren<FishCustomizationSpot>();
		}

		return attachmentPoints;
	}

    public AttachmentType[] GetAttachmentTypes()
    {
        // Reads attachmentPoints directly, so the array must already be filled by Awake or
        // GetAttachmentPoints. A new array is allocated on every call.
        attachmentTypes = new AttachmentType[attachmentPoints.Length];
        for (int i = 0; i < attachmentTypes.Length; ++i)
        {
            attachmentTypes[i] = attachmentPoints[i].attachmentType;
        }

        return attachmentTypes;
    }

    public Sprite[] GetAttachmentSprites()
    {
        // Reallocated when null or when its length differs from the point count, so indexing
        // stays in range.
        if (sprites == null || sprites.Length != attachmentPoints.Length)
        {
            sprites = new Sprite[attachmentPoints.Length];
        }

        for (int i = 0; i < sprites.Length; ++i)
        {
            sprites[i] = attachmentPoints[i].sprite;
        }
		
		return sprites;
	}
	
	public GameObject[] GetAttachmentObjects()
	{
		if (objects == null || objects.Length != attachmentPoints.Length)
        {
            objects = new GameObject[attachmentPoints.Length];
        }

        for (int i = 0; i < objects.Length; i++)
        {
            // A spot with no child leaves whatever entry the array already held at that index.
            if (attachmentPoints[i].transform.childCount > 0)
            {
                objects[i] = attachmentPoints[i].transform.GetChild(0).gameObject;
            }
        }
		
		return objects;
	}

    public void SetAttachment(AttachmentType type, Sprite sprite, GameObject go)
    {
        // Fills attachmentPoints when it is null, so the loop below has an array to walk.
        GetAttachmentPoints();

        for (int i = 0; i < attachmentPoints.Length; ++i)
        {
            if (attachmentPoints[i].attachmentType == type)
            {
                // Runs first so that the spot counts as having an attachment. Without it,
                // SetSprite and UpdateRenderer on that spot change nothing.
                attachmentPoints[i].CreateAttachmentRenderer();

                if (sprite != null)
                {
                    attachmentPoints[i].SetSprite(sprite);
                    attachmentPoints[i].UpdateRenderer();
                }

                if (go != null)
                {
                    attachmentPoints[i].SetObj(go);
                    attachmentPoints[i].CreateObj();
                }
            }
        }
    }

    public void ClearCustomization()
    {
        for (int i = 0; i < attachmentPoints.Length; ++i)
        {
            attachmentPoints[i].ResetAttachement();
        }
    }

    public void ClearCustomization(AttachmentType attachmentType)
    {
        for (int i = 0; i < attachmentPoints.Length; ++i)
        {
            if (attachmentPoints[i].attachmentType == attachmentType)
            {
                attachmentPoints[i].ResetAttachement();
                // Every point of this type is cleared, as SetAttachment touches all of them.
            }
        }
    }
    #endregion
}
