/*
 * Renders a string as a row of sprite glyphs, using SpriteRenderer components or UI2DSprite
 * widgets depending on usesNGUI. Glyph sprites come from Resources: the first ten are the digits
 * 0–9, and any further ones map in order to the characters of specialCharacterString. Awake loads
 * the sprites when needed, indexes the special glyphs and calls InitLabel. InitLabel builds one
 * NumberChar child per character under a NumberFont container, each with a NumberCharOutline
 * child. SetLabel later grows or shrinks that glyph set and reassigns sprites, while
 * UpdateLabelAttributes restyles and re-lays out the existing glyphs; after laying out, each of
 * these aligns and width-limits the container.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class HGNumberfont : MonoBehaviour
{
	/// <summary>
	/// Places the glyph row against this object's origin: LEFT starts the row there, CENTER centers
	/// it there and RIGHT ends it there. SetAlignment applies it by moving the NumberFont
	/// container.
	/// </summary>
	public enum StringAlignment
	{
		LEFT,
		CENTER,
		RIGHT
	}
	
	/// <summary>
	/// Resources path loaded with Resources.LoadAll, so every sprite found there becomes a glyph.
	/// The outline path must yield sprites in the same order, because outlines are picked by the
	/// glyph sprite's index.
	/// </summary>
	[SerializeField]
	public string fontPath = "Fonts/NumberFonts/NumberFont1";
    [SerializeField]
	public string fontOutlinePath = "Fonts/NumberFonts/NumberFontOutline1";
	[SerializeField]
	public string specialCharacterString = "/LVx+";
	[SerializeField]
	public string label = string.Empty;
    [SerializeField]
    public bool useOutline = true;
    [SerializeField]
	public float labelSize = 1.0f;
	[SerializeField]
	public float maxWidth = 5.0f;
	[SerializeField]
	public Color labelColor = Color.white;
	[SerializeField]
	public Color outlineColor = Color.white;
    [HideInInspector]
    public Sprite[] fontSprites = null;
    [HideInInspector]
    public Sprite[] fontOutlineSprites = null;
    [HideInInspector]
    public Sprite[] fontSpritesNgui = null;
    [HideInInspector]
    public Sprite[] fontOutlineSpritesNgui = null;

    /// <summary>
    /// Glyph renderers in character order. Index i of each outline list must be the outline of
    /// index i in the matching glyph list, because every layout loop reads both lists by the same
    /// index. These lists are private and unserialized, so they are rebuilt from the NumberChar
    /// children whenever editor is true.
    /// </summary>
    private List<SpriteRenderer> rendererList = new List<SpriteRenderer>();
	private List<SpriteRenderer> rendererOutlineList = new List<SpriteRenderer>();
	private List<UI2DSprite> nguiRendererList = new List<UI2DSprite>();
	private List<UI2DSprite> nguiRendererOutlineList = new List<UI2DSprite>();
	/// <summary>
	/// Parent of all glyphs; alignment moves it and CheckMaxWidth scales it, so glyph positions are
	/// relative to it.
	/// </summary>
	private GameObject bitmapFontObject;

	/// <summary>
	/// Number of leading sprites that are the digits 0–9, indexed by digit value.
	/// </summary>
	private const int NUMBERS_IN_FONT = 10;
	/// <summary>
	/// Half the advance of a space before labelSize. At labelSize 1 a space adds 0.25 before and
	/// after its slot, 0.5 in all; the NGUI path multiplies this by 100.
	/// </summary>
	private const float SPACE_WIDTH = 0.25f;

	public List<Sprite> specialCharacters;
	private List<Sprite> specialCharactersNgui;
    /// <summary>
    /// Set by ShowSpecialCharacters when the font holds more than ten sprites; it gates the
    /// special-character lookup in the layout loops.
    /// </summary>
    private bool specialCharsFound;
	
	[SerializeField]
	public bool usesNGUI = false;
	[SerializeField]
	public StringAlignment labelAlignment = StringAlignment.LEFT;
	
    /// <summary>
    /// Applied to new SpriteRenderers and by UpdateLabelAttributes. On the NGUI path, sortingOrder
    /// also serves as the UI2DSprite depth.
    /// </summary>
    [HideInInspector]
	public string sortingLayer;
    [HideInInspector]
	public int sortingOrder;
	
	private float scaledMaxWidth = 0.0f;
	
	/// <summary>
	/// Row width from the last layout pass; each glyph adds its half-width twice, once before and
	/// once after it is placed.
	/// </summary>
	private float labelWidth = 0.0f;
	private float labelHeight = 0.0f;

	Vector3 gizmoPosition = Vector3.zero;

	/// <summary>
	/// Returns the live list rather than a copy, so changes a caller makes to it affect the next
	/// UpdateLabelAttributes pass.
	/// </summary>
	public List<SpriteRenderer> GetRendererList()
	{
		return rendererList;
	}
	
	public List<SpriteRenderer> GetOutlineRendererList()
	{
		return rendererOutlineList;
	}
	
	public List<UI2DSprite> GetNguiRendererList()
	{
		return nguiRendererList;
	}
	
	public List<UI2DSprite> GetNguiOutlineRendererList()
	{
		return nguiRendererOutlineList;
	}

	/// <summary>
	/// Order matters here. ShowSpecialCharacters reads the sprite array, so loading must come
	/// first. InitLabel then reuses any existing NumberFont child and its glyphs instead of adding
	/// new ones.
	/// </summary>
	void Awake()	
	{
        // The special-character lists are only recreated together with a fresh load; otherwise
        // ShowSpecialCharacters creates them if they are null.
        if ((!usesNGUI && fontSprites == null) || (usesNGUI && fontSpritesNgui == null))
        {
            LoadFontNumbers();
            specialCharacters = new List<Sprite>();
            specialCharactersNgui = new List<Sprite>();
        }
		ShowSpecialCharacters();

		bitmapFontObject = CalriVel.GetChildByName(this.gameObject, "NumberFont");

		InitLabel();
	}

	/// <summary>
	/// Fills only the arrays for the active mode. The outline array is left untouched when
	/// useOutline is false, and the outline lookups elsewhere run only while useOutline is on.
	/// </summary>
	public void LoadFontNumbers()
	{
        if (usesNGUI)
        {
            fontSpritesNgui = Resources.LoadAll<Sprite>(fontPath);
            if (useOutline)
            {
                fontOutlineSpritesNgui = Resources.LoadAll<Sprite>(fontOutlinePath);
            }
        }
        else
        {
            fontSprites = Resources.LoadAll<Sprite>(fontPath);
            if (useOutline)
            {
                fontOutlineSprites = Resources.LoadAll<Sprite>(fontOutlinePath);
            }
        }
	}

	/// <summary>
	/// Passing updateAttributes false only stores the value, so a caller can set both layer and
	/// order and then restyle once.
	/// </summary>
	public void SetSortingLayer(string sortingLayer, bool updateAttributes = true)
	{
		this.sortingLayer = sortingLayer;
		if(updateAttributes)
		{
			UpdateLabelAttributes();
		}
	}

	public void SetSortingOrder(int sortingOrder, bool updateAttributes = true)
	{
		this.sortingOrder = sortingOrder;
		if(updateAttributes)
		{
			UpdateLabelAttributes();
		}
	}

	/// <summary>
	/// Re-fetches the container only when this object has children, refreshes the special-character
	/// lists, then builds the stored label with the stored alignment.
	/// </summary>
	public void InitLabel(bool editor = false)
	{
		if(this.transform.childCount > 0)
		{
			bitmapFontObject = CalriVel.GetChildByName(this.gameObject, "NumberFont");
		}

		ShowSpecialCharacters();

		InitLabel(label, labelAlignment, editor);
	}
	
	/// <summary>
	/// Builds the glyph set only once. It returns at once when the active sprite array is null or
	/// empty, or when glyph renderers are already listed, so later text changes must go through
	/// SetLabel.
	/// </summary>
	public void InitLabel(string labelString, StringAlignment alignment, bool editor = false)
	{
        if (!usesNGUI)
        {
            if(fontSprites == null || fontSprites.Length == 0 || rendererList.Count > 0)
            {
                return;
            }
        }

        if(usesNGUI)
        {
            if (fontSpritesNgui == null || fontSpritesNgui.Length == 0 || nguiRendererList.Count > 0)
            {
                return;
            }
        }
        
		// When no NumberFont child exists, creates one at this object's origin with unit scale.
		if(bitmapFontObject == null)
		{
			bitmapFontObject = new GameObject();
			bitmapFontObject.transform.parent = this.gameObject.transform;
			bitmapFontObject.transform.localPosition = Vector3.zero;
			bitmapFontObject.transform.localScale = Vector3.one;
			bitmapFontObject.name = "NumberFont";
		}
	
		// Refills the lists from the NumberChar and NumberCharOutline objects already under the
		// container, so existing glyphs are reused by index before any new ones are made.
		rendererList.Clear();
		rendererOutlineList.Clear();
		nguiRendererList.Clear();
		nguiRendererOutlineList.Clear();

		GameObject[] charList = CalriVel.GetChildrenByName(bitmapFontObject, "NumberChar");
		if(charList.Length > 0)
		{
			if(usesNGUI)
			{
				foreach(GameObject character in charList)
				{
					UI2DSprite renderer = character.GetComponent<UI2DSprite>();
					nguiRendererList.Add(renderer);
				}
			}
			else
			{
				foreach(GameObject character in charList)
				{
					SpriteRenderer renderer = character.GetComponent<SpriteRenderer>();
					rendererList.Add(renderer);
				}
			}
		}

		GameObject[] charOutlineList = CalriVel.GetChildrenByName(bitmapFontObject, "NumberCharOutline");
		if(charOutlineList.Length > 0)
		{
			if(usesNGUI)
			{
				foreach(GameObject character in charOutlineList)
				{
					UI2DSprite renderer = character.GetComponent<UI2DSprite>();
					nguiRendererOutlineList.Add(renderer);
				}
			}
			else
			{
				foreach(GameObject character in charOutlineList)
				{
					SpriteRenderer renderer = character.GetComponent<SpriteRenderer>();
					rendererOutlineList.Add(renderer);
				}
			}
		}
	
		label = labelString;
		labelWidth = 0.0f;
		float width = 0.0f;
		
		for(int i=0; i<labelString.Length; i++)
		{
			// Positions past the reused glyphs get a new NumberChar with a NumberCharOutline
			// child, which keeps the glyph and outline lists the same length. SpriteRenderer
			// glyphs take labelSize as their scale, while UI2DSprite glyphs start at unit scale
			// with width 70.
			if((!usesNGUI && (i >= rendererList.Count || rendererList.Count == 0)) || 
			   (usesNGUI && (i >= nguiRendererList.Count || nguiRendererList.Count == 0)))
			{
				GameObject newNumberObject = new GameObject();
				newNumberObject.transform.parent = bitmapFontObject.transform;
				newNumberObject.transform.localPosition = Vector3.zero;
				newNumberObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
				if(usesNGUI) newNumberObject.transform.localScale = Vector3.one;
				else newNumberObject.transform.localScale = new Vector3(labelSize, labelSize, 1.0f);
				newNumberObject.name = "NumberChar";
				newNumberObject.layer = this.gameObject.layer;
				
				GameObject outlineObject = new GameObject();
				outlineObject.transform.parent = newNumberObject.transform;
				outlineObject.transform.localPosition = Vector3.zero;
				outlineObject.transform.localScale = Vector3.one;
				outlineObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
				outlineObject.name = "NumberCharOutline";
				
				if(usesNGUI)
				{
					UI2DSprite newRenderer = newNumberObject.AddComponent<UI2DSprite>();
					newRenderer.depth = sortingOrder;
					newRenderer.width = 70;
					nguiRendererList.Add(newRenderer);
					
					UI2DSprite newOutlineRenderer = outlineObject.AddComponent<UI2DSprite>();
					newOutlineRenderer.depth = sortingOrder;
					newOutlineRenderer.width = 70;
					outlineObject.layer = this.gameObject.layer;
					nguiRendererOutlineList.Add(newOutlineRenderer);
				}
				else
				{
					SpriteRenderer newRenderer = newNumberObject.AddComponent<SpriteRenderer>();
					newRenderer.sortingLayerName = sortingLayer;
					newRenderer.sortingOrder = sortingOrder;
					rendererList.Add(newRenderer);
					
					SpriteRenderer newOutlineRenderer = outlineObject.AddComponent<SpriteRenderer>();
					newOutlineRenderer.sortingLayerName = sortingLayer;
					newOutlineRenderer.sortingOrder = sortingOrder;
					outlineObject.layer = this.gameObject.layer;
					rendererOutlineList.Add(newOutlineRenderer);
				}
			}
			
			if(usesNGUI && nguiRendererList.Count > 0)
			{
				int tryParse;

				// A single digit character parses, and char.GetNumericValue picks its sprite by
				// value; for example, '7' uses fontSpritesNgui[7].
				if(int.TryParse(labelString[i].ToString(), out tryParse))
				{
					nguiRendererList[i].sprite2D = fontSpritesNgui[(int)char.GetNumericValue(labelString[i])];
				}
                else if (specialCharsFound)
                {
                    CheckSpecialChars(nguiRendererList[i], labelString[i].ToString());
                }
                else if (labelString[i].ToString() == " ")
                {
                    nguiRendererList[i].sprite2D = null;
                }

				if(nguiRendererList[i] != null && nguiRendererList[i].sprite2D != null)
				{
					nguiRendererList[i].color = labelColor;
					// Half the sprite's bounds width, times labelSize, times 100 on this path; a
					// sprite 0.4 wide at labelSize 1 gives 20.
					width = nguiRendererList[i].sprite2D.bounds.size.x * 0.5f * labelSize * 100f;
				}

				if(useOutline && nguiRendererList[i].sprite2D != null)
				{
					// The outline sprite sits at the same index in the outline array as the glyph
					// sprite in the glyph array, so both arrays must hold matching sprites in the
					// same order.
					nguiRendererOutlineList[i].sprite2D = fontOutlineSpritesNgui[System.Array.IndexOf(fontSpritesNgui, nguiRendererList[i].sprite2D)];
					nguiRendererOutlineList[i].color = outlineColor;
				}
				else
				{
					nguiRendererOutlineList[i].sprite2D = null;
				}

				// A space overrides the width with SPACE_WIDTH × labelSize × 100, which is 25 at
				// labelSize 1.
				if(labelString[i].ToString() == " ")
				{
					width = SPACE_WIDTH * labelSize * 100f;
				}
				
				// Adding the half-width before and after placing puts each glyph at its center.
				// For example, half-widths 20 then 30 place glyphs at 20 and 70 and leave
				// labelWidth at 100.
				labelWidth += width;
				nguiRendererList[i].transform.localPosition = new Vector3(labelWidth, 0.0f, 0.0f);
				labelWidth += width;
			}
			else if(rendererList.Count > 0)
			{
                int tryParse;

				if(int.TryParse(labelString[i].ToString(), out tryParse))
				{
					rendererList[i].sprite = fontSprites[(int)char.GetNumericValue(labelString[i])];
				}
                else if (specialCharsFound)
                {
                    CheckSpecialChars(rendererList[i], labelString[i].ToString());
                }
                else if (labelString[i].ToString() == " ")
                {
                    rendererList[i].sprite = null;
                }

				if(rendererList[i] != null && rendererList[i].sprite != null)
				{
					rendererList[i].color = labelColor;
					// Same layout as the NGUI branch, but in world units without the factor of
					// 100; a sprite 0.5 wide at labelSize 2 gives a half-width of 0.5.
					width = rendererList[i].sprite.bounds.size.x * 0.5f * labelSize;
				}
				
				if(useOutline && rendererList[i].sprite != null)
				{
					rendererOutlineList[i].sprite = fontOutlineSprites[System.Array.IndexOf(fontSprites, rendererList[i].sprite)];
					rendererOutlineList[i].color = outlineColor;
				}
				else
				{
					rendererOutlineList[i].sprite = null;
				}

				if(labelString[i].ToString() == " ")
				{
					width = SPACE_WIDTH * labelSize;
				}

				labelWidth += width;
				rendererList[i].transform.localPosition = new Vector3(labelWidth, 0.0f, 0.0f);
				labelWidth += width;
			}			
		}

		// Alignment uses the labelWidth just computed, and the max-width check may then shrink the
		// container.
		SetAlignment(alignment);
		CheckMaxWidth(labelWidth);
	}

	/// <summary>
	/// Changes the text on an existing glyph set. It adds glyph objects when the text is longer,
	/// reassigns sprites and positions for every character, and removes surplus glyphs when the
	/// text is shorter. It does nothing if the container or the active sprite array is missing, so
	/// InitLabel or Awake must have created the container first.
	/// </summary>
	public void SetLabel(string labelString, bool editor = false)	
	{
        if (!usesNGUI)
        {
            if (bitmapFontObject == null || fontSprites == null || fontSprites.Length == 0)
            {
                return;
            }
        }

        if (usesNGUI)
        {
            if (bitmapFontObject == null || fontSpritesNgui == null || fontSpritesNgui.Length == 0)
            {
                return;
            }
        }
        
		this.label = labelString;

		// The private lists may be empty in the editor, so they are refilled from the container's
		// NumberChar and NumberCharOutline children before they are read by index.
		if(editor)
		{
			rendererList.Clear();
			rendererOutlineList.Clear();
			nguiRendererList.Clear();
			nguiRendererOutlineList.Clear();
			
			GameObject[] charList = CalriVel.GetChildrenByName(bitmapFontObject, "NumberChar");
			GameObject[] charOutlineList = CalriVel.GetChildrenByName(bitmapFontObject, "NumberCharOutline");
			
			foreach(GameObject character in charList)
			{
				if(usesNGUI)
				{
					UI2DSprite renderer = character.GetComponent<UI2DSprite>();
					nguiRendererList.Add(renderer);
				}
				else
				{
					SpriteRenderer renderer = character.GetComponent<SpriteRenderer>();
					rendererList.Add(renderer);
				}
			}
			
			foreach(GameObject character in charOutlineList)
			{
				if(usesNGUI)
				{
					UI2DSprite renderer = character.GetComponent<UI2DSprite>();
					nguiRendererOutlineList.Add(renderer);
				}
				else
				{
					SpriteRenderer renderer = character.GetComponent<SpriteRenderer>();
					rendererOutlineList.Add(renderer);
				}
			}
		}

		labelWidth = 0.0f;
		float width = 0.0f;
		
		float height = 0.0f;
		int numberToCreate = 0;
		
		// For example, a five-character label over three listed glyphs creates two more, appended
		// so that the existing three keep their indices.
		if(usesNGUI && labelString.Length > nguiRendererList.Count || 
		   !usesNGUI && labelString.Length > rendererList.Count)
		{
			if(usesNGUI)
			{
				numberToCreate = labelString.Length - nguiRendererList.Count;
			}
			else
			{
				numberToCreate = labelString.Length - rendererList.Count;
			}

			for(int i=0; i<numberToCreate; i++)
			{			
				GameObject newNumberObject = new GameObject();
				newNumberObject.transform.parent = bitmapFontObject.transform;
				newNumberObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
				if(usesNGUI) newNumberObject.transform.localScale = Vector3.one;
				else newNumberObject.transform.localScale = new Vector3(labelSize, labelSize, 1.0f);
				newNumberObject.name = "NumberChar";
				newNumberObject.layer = this.gameObject.layer;
				
				GameObject outlineObject = new GameObject();
				outlineObject.transform.parent = newNumberObject.transform;
				outlineObject.transform.localPosition = Vector3.zero;
				outlineObject.transform.localScale = Vector3.one;
				outlineObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
				outlineObject.name = "NumberCharOutline";
				outlineObject.layer = this.gameObject.layer;
				
				if(usesNGUI)
				{
					UI2DSprite newRenderer = newNumberObject.AddComponent<UI2DSprite>();
					newRenderer.depth = sortingOrder;
					// New glyphs copy the depth of the first existing glyph (or its sortingOrder
					// in the SpriteRenderer branch below), so a value set directly on the glyphs
					// carries over instead of falling back to the stored sortingOrder.
					if(nguiRendererList.Count > 0)
					{
						newRenderer.depth = nguiRendererList[0].depth;
					}
					newRenderer.width = 70;
					nguiRendererList.Add(newRenderer);
					
				    UI2DSprite newOutlineRenderer = outlineObject.AddComponent<UI2DSprite>();
					newOutlineRenderer.depth = sortingOrder;
					if(nguiRendererList.Count > 0)
					{
						newOutlineRenderer.depth = nguiRendererList[0].depth;
					}
					newOutlineRenderer.width = 70;
					nguiRendererOutlineList.Add(newOutlineRenderer);
				}
				else
				{
					SpriteRenderer newRenderer = newNumberObject.AddComponent<SpriteRenderer>();
					newRenderer.sortingLayerName = sortingLayer;
					newRenderer.sortingOrder = sortingOrder;
					if(rendererList.Count > 0)
					{
						newRenderer.sortingOrder= rendererList[0].sortingOrder;
					}
					rendererList.Add(newRenderer);
					
					SpriteRenderer newOutlineRenderer = outlineObject.AddComponent<SpriteRenderer>();
					newOutlineRenderer.sortingLayerName = sortingLayer;
					newOutlineRenderer.sortingOrder = sortingOrder;
					if(rendererList.Count > 0)
					{
						newOutlineRenderer.sortingOrder= rendererList[0].sortingOrder;
					}
					rendererOutlineList.Add(newOutlineRenderer);
				}
			}
		}

			
		int num;
		float widthConversion = 0.0f;
		
		for(int i=0; i<labelString.Length; i++)
		{
			// Width is reset for each character here, so a character that ends up with no sprite,
			// other than a space, takes no room.
			width = 0.0f;

			if(usesNGUI)
			{
				// Scale is reapplied to every glyph, so a changed labelSize also reaches glyphs
				// that were reused.
				nguiRendererList[i].transform.localScale = new Vector3(labelSize, labelSize, 1.0f);
                if (int.TryParse(labelString[i].ToString(), out num))
                {
                    nguiRendererList[i].sprite2D = fontSpritesNgui[(int)char.GetNumericValue(labelString[i])];
                }
                else if (specialCharsFound)
                {
                    CheckSpecialChars(nguiRendererList[i], labelString[i].ToString());
                }
                else
                {
                    // When the font has no special glyphs, any non-digit character is blanked
                    // together with its outline.
                    nguiRendererList[i].sprite2D = null;
                    nguiRendererOutlineList[i].sprite2D = null;
                }
				
				if(nguiRendererList[i].sprite2D != null)
				{
					nguiRendererList[i].color = labelColor;
					width = nguiRendererList[i].sprite2D.bounds.size.x * 0.5f * labelSize * 100.0f;
				}
				
				if(nguiRendererList[i].sprite2D != null)
				{
					if(useOutline)
					{
						nguiRendererOutlineList[i].sprite2D = fontOutlineSpritesNgui[System.Array.IndexOf(fontSpritesNgui, nguiRendererList[i].sprite2D)];
						nguiRendererOutlineList[i].color = outlineColor;
					}
					else
					{
						nguiRendererOutlineList[i].sprite2D = null;
					}
				}
				else
				{
					nguiRendererOutlineList[i].sprite2D = null;
				}

				// A space is blanked even if specialCharacterString maps it to a sprite, and it
				// always advances by the fixed space width.
				if(labelString[i].ToString() == " ")
				{
					nguiRendererList[i].sprite2D = null;
					nguiRendererOutlineList[i].sprite2D = null;
					width = SPACE_WIDTH * labelSize * 100.0f;
				}
				
				labelWidth += width;
				nguiRendererList[i].transform.localPosition = new Vector3(labelWidth, 0.0f, 0.0f);
				labelWidth += width;
			}
			else
			{
				rendererList[i].transform.localScale = new Vector3(labelSize, labelSize, 1.0f);

                if (int.TryParse(labelString[i].ToString(), out num))
                {
                    rendererList[i].sprite = fontSprites[(int)char.GetNumericValue(labelString[i])];
                }
                else if (specialCharsFound)
                {
                    CheckSpecialChars(rendererList[i], labelString[i].ToString());
                }
                else
                {
                    rendererList[i].sprite = null;
                    rendererOutlineList[i].sprite = null;
                }

				if(rendererList[i].sprite != null)
				{
					rendererList[i].color = labelColor;
					width = rendererList[i].sprite.bounds.size.x * 0.5f * labelSize;
				}

				if(rendererList[i].sprite != null)
				{
					if(useOutline)
					{
						rendererOutlineList[i].sprite = fontOutlineSprites[System.Array.IndexOf(fontSprites, rendererList[i].sprite)];
						rendererOutlineList[i].color = outlineColor;
					}
					else
					{
						rendererOutlineList[i].sprite = null;
					}	
				}
				else
				{
					rendererOutlineList[i].sprite = null;
				}

				if(labelString[i].ToString() == " ")
				{
					rendererList[i].sprite = null;
					rendererOutlineList[i].sprite = null;
					width = SPACE_WIDTH * labelSize;
				}
				
				labelWidth += width;
				rendererList[i].transform.localPosition = new Vector3(labelWidth, 0.0f, 0.0f);
				labelWidth += width;
			}
		}
		
		// Removes glyphs beyond the new length. In the editor DestroyImmediate is used, because
		// Unity does not allow Destroy outside play mode.
		if(usesNGUI)
		{
			if(nguiRendererList.Count > labelString.Length)
			{
				widthConversion = (nguiRendererList.Count - labelString.Length) * height;
				int start = labelString.Length;

				// The loop runs backwards so that RemoveAt does not shift indices that have yet to
				// be visited. Surplus glyphs are blanked, dropped from the lists and their
				// GameObjects destroyed.
				for(int i=nguiRendererList.Count - 1; i >= start; i--)
				{
					GameObject surplus = nguiRendererList[i].gameObject;
					nguiRendererList[i].sprite2D = null;
					nguiRendererList.RemoveAt(i);
					if(i < nguiRendererOutlineList.Count)
					{
						nguiRendererOutlineList[i].sprite2D = null;
						nguiRendererOutlineList.RemoveAt(i);
					}
					if(editor) DestroyImmediate(surplus);
					else Destroy(surplus);
				}
			}
		}
		else
		{
			// When the label is empty, every NumberChar found is blanked, along with all renderers
			// below it, and destroyed. Both renderer lists are emptied, so the next call rebuilds
			// its glyphs from scratch.
			if(labelString.Length == 0 || label == string.Empty)
			{
				GameObject[] charList = CalriVel.GetChildrenByName(this.gameObject, "NumberChar");
				if(charList != null && charList.Length > 1)
				{
					for(int i=0; i < charList.Length; i++)
					{
						rendererList.Clear();
						SpriteRenderer render = charList[i].GetComponent<SpriteRenderer>();
						if(render != null)
						{
							render.sprite = null;
						}
						rendererOutlineList.Clear();
						SpriteRenderer[] childrenRends = charList[i].GetComponentsInChildren<SpriteRenderer>();
						if(childrenRends != null && childrenRends.Length > 0)
						{
							for(int j=0; j < childrenRends.Length; j++)
							{
								childrenRends[j].sprite = null;
							}
						}
						if(editor) DestroyImmediate(charList[i]);
						else Destroy(charList[i]);
					}
				}
			}

			// Trims SpriteRenderer glyphs the same way: shrinking from five characters to three
			// removes index 4 and then index 3. An outline entry is removed only when its list
			// reaches that index.
			if(rendererList.Count > labelString.Length)
			{
				widthConversion = (rendererList.Count - labelString.Length) * height;
				int start = labelString.Length;
				
				for(int i=rendererList.Count - 1; i>=start; i--)
				{
					GameObject surplus = rendererList[i].gameObject;
					rendererList[i].sprite = null;
					rendererList.RemoveAt(i);
					if(i < rendererOutlineList.Count)
					{
						rendererOutlineList[i].sprite = null;
						rendererOutlineList.RemoveAt(i);
					}
					if(editor) DestroyImmediate(surplus);
					else Destroy(surplus);
				}
			}
		}
		
		// Uses the stored labelAlignment rather than a parameter, unlike InitLabel.
		SetAlignment(labelAlignment);
		CheckMaxWidth(labelWidth);
	}

	/// <summary>
	/// Restyles the current glyphs without changing their sprites: reapplies labelSize, colors,
	/// sorting layer, order or depth, and this object's layer, then lays the glyphs out again.
	/// Spaces have null sprites, so the stored label is checked to give them SPACE_WIDTH; glyph i
	/// is matched to label[i] only while i is within the label.
	/// </summary>
	public void UpdateLabelAttributes(bool editor = false)
	{
		if(editor)
		{
			rendererList.Clear();
			rendererOutlineList.Clear();
			nguiRendererList.Clear();
			nguiRendererOutlineList.Clear();
			
			GameObject[] charList = CalriVel.GetChildrenByName(bitmapFontObject, "NumberChar");
			GameObject[] charOutlineList = CalriVel.GetChildrenByName(bitmapFontObject, "NumberCharOutline");
			
			foreach(GameObject character in charList)
			{
				if(usesNGUI)
				{
					UI2DSprite renderer = character.GetComponent<UI2DSprite>();
					nguiRendererList.Add(renderer);
				}
				else
				{
					SpriteRenderer renderer = character.GetComponent<SpriteRenderer>();
					rendererList.Add(renderer);
				}
			}
			
			foreach(GameObject character in charOutlineList)
			{
				if(usesNGUI)
				{
					UI2DSprite renderer = character.GetComponent<UI2DSprite>();
					nguiRendererOutlineList.Add(renderer);
				}
				else
				{
					SpriteRenderer renderer = character.GetComponent<SpriteRenderer>();
					rendererOutlineList.Add(renderer);
				}
			}
		}
	
		labelWidth = 0.0f;
		float width = 0.0f;
		// Glyphs and outlines are moved to this object's layer, so they follow it if that layer
		// changed after they were created.
		int parentLayer = this.gameObject.layer;
		
		if(usesNGUI)
		{
			for(int i=0; i<nguiRendererList.Count; i++)
			{
				nguiRendererList[i].transform.localScale = new Vector3(labelSize, labelSize, 1.0f);
				
				if(nguiRendererList[i].sprite2D != null)
				{
					width = nguiRendererList[i].sprite2D.bounds.size.x * 0.5f * labelSize * 100.0f;
				}
				else
				{
					width = 0.0f;
				}
				
				// Outline renderers are only restyled while useOutline is on; otherwise their
				// depth and color stay as they were.
				if(useOutline)
				{
					nguiRendererOutlineList[i].depth = sortingOrder;
					nguiRendererOutlineList[i].color = outlineColor;
					nguiRendererOutlineList[i].gameObject.layer = parentLayer;
				}
				
				nguiRendererList[i].depth = sortingOrder;
				nguiRendererList[i].color = labelColor;
				nguiRendererList[i].gameObject.layer = parentLayer;

				if(label.Length > 0 && label.Length > i)
				{
					if(label[i].ToString() == " ")
					{
						width = SPACE_WIDTH * labelSize * 100.0f;
					}
				}

				labelWidth += width;
				nguiRendererList[i].transform.localPosition = new Vector3(labelWidth, 0.0f, 0.0f);
				labelWidth += width;
			}
		}
		else
		{
			for(int i=0; i<rendererList.Count; i++)
			{
				rendererList[i].transform.localScale = new Vector3(labelSize, labelSize, 1.0f);
				
				if(rendererList[i].sprite != null)
				{
					width = rendererList[i].sprite.bounds.size.x * 0.5f * labelSize;
				}
				else
				{
					width = 0.0f;
				}
				
				if(useOutline)
				{
					rendererOutlineList[i].sortingLayerName = sortingLayer;
					rendererOutlineList[i].sortingOrder = sortingOrder;
					rendererOutlineList[i].color = outlineColor;
					rendererOutlineList[i].gameObject.layer = parentLayer;
				}

				rendererList[i].sortingLayerName = sortingLayer;
				rendererList[i].sortingOrder = sortingOrder;
				rendererList[i].color = labelColor;
				rendererList[i].gameObject.layer = parentLayer;

				if(label.Length > 0 && label.Length > i)
				{
					if(label[i] == ' ')
					{
						width = SPACE_WIDTH * labelSize;
					}
				}

				labelWidth += width;
				rendererList[i].transform.localPosition = new Vector3(labelWidth, 0.0f, 0.0f);
				labelWidth += width;
			}
		}
		
		SetAlignment(labelAlignment);
		CheckMaxWidth(labelWidth);
	}
	
	/// <summary>
	/// Shifts the container along x by the row width before any max-width scaling; with labelWidth
	/// 4, CENTER moves it to -2 and RIGHT to -4.
	/// </summary>
	private void SetAlignment(StringAlignment alignment)
	{
		switch(alignment)
		{
		case StringAlignment.LEFT:
			bitmapFontObject.transform.localPosition = Vector3.zero;
			break;
		case StringAlignment.CENTER:
			bitmapFontObject.transform.localPosition = new Vector3(-labelWidth/2.0f, 0.0f, 0.0f);
			break;
		case StringAlignment.RIGHT:
			bitmapFontObject.transform.localPosition = new Vector3(-labelWidth, 0.0f, 0.0f);
			break;
		}
		
	}
	
	/// <summary>
	/// This only ever shrinks the row: width 10 with maxWidth 5 gives the container a scale of 0.5
	/// on x and y. A row within maxWidth leaves the container's current scale unchanged.
	/// </summary>
	private void CheckMaxWidth(float width)
	{
		if(width > maxWidth)
		{
			bitmapFontObject.transform.localScale = new Vector3(maxWidth/width, maxWidth/width, 1.0f);
		}
	}

	/// <summary>
	/// Assigns the sprite whose index is the character's position in specialCharacterString plus
	/// ten. If the character is not listed, the renderer keeps whatever sprite it already had.
	/// specialCharacters must already have been filled by ShowSpecialCharacters.
	/// </summary>
	private void CheckSpecialChars(SpriteRenderer spriteUsed, string charToCheck)
	{
        if(specialCharacters.Count > 0 && specialCharacterString.Length > 0)
		{
		    for(int i=0; i<specialCharacterString.Length; i++)
		    {
    			if(charToCheck == specialCharacterString[i].ToString())
    			{
    				spriteUsed.sprite = fontSprites[i+NUMBERS_IN_FONT];
    			}
		    }
		}
	}

	/// <summary>
	/// Same lookup for UI2DSprite glyphs, using fontSpritesNgui and the NGUI special list.
	/// </summary>
	private void CheckSpecialChars(UI2DSprite spriteUsed, string charToCheck)
	{
		if(specialCharactersNgui.Count > 0 && specialCharacterString.Length > 0)
		{
			for(int i=0; i<specialCharacterString.Length; i++)
			{
				if(charToCheck == specialCharacterString[i].ToString())
				{
					spriteUsed.sprite2D = fontSpritesNgui[i+NUMBERS_IN_FONT];
				}
			}
		}
	}
	
	/// <summary>
	/// Copies every sprite after the first ten into the special list for the active mode, in order,
	/// and sets specialCharsFound when there is at least one. The active sprite array must already
	/// be loaded, because its Length is read directly.
	/// </summary>
	public void ShowSpecialCharacters()
	{
        if (usesNGUI)
        {
            if (specialCharactersNgui != null && specialCharactersNgui.Count > 0)
            {
                specialCharactersNgui.Clear();
            }
            else
            {
                specialCharactersNgui = new List<Sprite>();
            }

            if (fontSpritesNgui.Length > NUMBERS_IN_FONT)
            {
                specialCharsFound = true;
                for (int i = 0; i < fontSpritesNgui.Length - NUMBERS_IN_FONT; i++)
                {
                    specialCharactersNgui.Add(fontSpritesNgui[i + NUMBERS_IN_FONT]);
                }
            }
        }
        else
        {
            if (specialCharacters != null && specialCharacters.Count > 0)
            {
                specialCharacters.Clear();
            }
            else
            {
                specialCharacters = new List<Sprite>();
            }

            if (fontSprites.Length > NUMBERS_IN_FONT)
            {
                specialCharsFound = true;
                for (int i = 0; i < fontSprites.Length - NUMBERS_IN_FONT; i++)
                {
                    specialCharacters.Add(fontSprites[i + NUMBERS_IN_FONT]);
                }
            }
        }
	}

	/// <summary>
	/// Writes the given text to the Unity console.
	/// </summary>
	public void OutPut(string sv)
	{
		Debug.Log(sv);
	}
	
	/// <summary>
	/// Draws a yellow wire box maxWidth wide, scaled by this object's local scale, at
	/// gizmoPosition, which this class leaves at Vector3.zero. The box is drawn only for objects
	/// without a parent.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		if(transform.parent == null)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireCube(gizmoPosition, new Vector3(maxWidth*transform.localScale.x, transform.localScale.y , transform.localScale.z));
		}
	}
	/// <summary>
	/// Rebuilds from nothing: immediately destroys each NumberFont child, empties the label,
	/// reloads the sprites and special characters, then calls InitLabel(true). With an empty label,
	/// InitLabel creates at most the container and no glyphs.
	/// </summary>
	public void DeleteAndRecreate()
	{
		rendererList.Clear();
		rendererOutlineList.Clear();
		nguiRendererList.Clear();
		nguiRendererOutlineList.Clear();
		GameObject[] childList = CalriVel.GetChildrenByName(this.gameObject, "NumberFont");
		if(childList != null && childList.Length > 0)
		{
			foreach(GameObject child in childList)
			{
				DestroyImmediate(child);
			}
		}
		
		label = string.Empty;
		
		LoadFontNumbers();
		ShowSpecialCharacters();
		
		InitLabel(true);
	}
}
