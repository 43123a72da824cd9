/*
 * Static helpers for Unity scene work. They find descendants of a GameObject by name, tag or
 * component, and gather scene objects by name. They push sorting order, sorting layer and physics
 * layer down a hierarchy, and handle NGUI scaling and screen-size math, 2D distances, the Escape
 * key check and index clamping or wrapping. The helpers share no state. The overloads without a
 * logError flag forward to the flagged versions with logging on. The class derives from
 * MonoBehaviour, but every member is static, so callers never need an instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class CalriVel : MonoBehaviour
{
    public const float UNIT_SIZE = 100f;


    /// <summary>
    /// Forwards with logError true, so a null parent is reported through Debug.LogError.
    /// </summary>
    public static GameObject GetChildByName(GameObject parentGO, string childName)
    {
        return GetChildByName(parentGO, childName, true);
    }

    //--
    //-- Get child GameObject by name.
    //--
    public static GameObject GetChildByName(GameObject parentGO, string childName, bool logError)
    {
        if (parentGO == null)
        {
            if (logError)
            {
                Debug.LogError("CalriVel::GetChildByName() : Couldnt Find Parent For Child \"" + childName + "\"");
            }
            return null;
        }

        GameObject resultGO = null;
        // GetComponentsInChildren puts parentGO's own Transform first and skips inactive
        // descendants by default. A parent with the searched name therefore returns itself, and
        // the first match in the array wins.
        Transform[] transforms = parentGO.GetComponentsInChildren<Transform>();
        foreach (Transform t in transforms)
        {
            if (t.name == childName)
            {
                resultGO = t.gameObject;
                break;
            }
        }

        // Unity's Object-to-bool conversion is false for null or destroyed objects, so only a live
        // match is returned.
        if (resultGO)
        {
            return resultGO;
        }

        if (logError)
        {
        }
        return null;
    }

    public static GameObject GetChildByTag(GameObject parentGO, string tagName)
    {
        // Forwards with logError true, so a missing parent or a missing tag is logged.
        return GetChildByTag(parentGO, tagName, true);
    }

    //--
    //-- Get child GameObject by tag.
    //--
    public static GameObject GetChildByTag(GameObject parentGO, string tagName, bool logError)
    {
        if (parentGO == null)
        {
            if (logError)
            {
                Debug.LogError("CalriVel::GetChildByTag() : Couldnt Find Parent For Child Tag \"" + tagName + "\"");
            }
            return null;
        }

        GameObject resultGO = null;
        Transform[] transforms = parentGO.GetComponentsInChildren<Transform>();
        foreach (Transform t in transforms)
        {
            if (t.CompareTag(tagName))
            {
                resultGO = t.gameObject;
                break;
            }
        }

        if (resultGO)
        {
            return resultGO;
        }

        //
        // Error logging
        //
        if (logError)
        {
            // Passing parentGO as the context lets a click on the console entry highlight the
            // parent in the editor.
            Debug.LogError("CalriVel::GetChildByTag() : Couldnt Find Child Tag \"" + tagName + "\" in \"" + parentGO.name + "\"", parentGO);
        }
        return null;
    }

    /// <summary>
    /// Like GetChildByName but collects every active match, parentGO included, instead of stopping
    /// at the first. It returns an empty array when nothing matches, and null only for a null
    /// parent, which it always logs.
    /// </summary>
    public static GameObject[] GetChildrenByName(GameObject parentGO, string childName)
    {
        if (parentGO == null)
        {
            Debug.LogError("CalriVel::GetChildByName() : Couldnt Find Parent For Child \"" + childName + "\"");
            return null;
        }

        List<GameObject> resultGO = new List<GameObject>();
        Transform[] transforms = parentGO.GetComponentsInChildren<Transform>();
        foreach (Transform t in transforms)
        {
            if (t.name == childName)
            {
                resultGO.Add(t.gameObject);
            }
        }
        return resultGO.ToArray();
    }

    //--
    //-- Get object recursively by name.
    //--
    public static T GetChildByNameRecursively<T>(Transform parentT, string childName) where T : Component
    {
        // A null parent gives default(T), which is null for a Component.
        if (parentT == null)
        {
            return default(T);
        }

        T returnValue = default(T);

        Transform child = null;
        // Walks direct children with GetChild and recurses depth-first, so inactive children are
        // visited but parentT itself is never tested. A name match returns that child's T at once,
        // even when it is null, so the search ends there.
        for (int c = 0; c < parentT.childCount; c++)
        {
            child = parentT.GetChild(c);
            if (child)
            {
                if (child.name == childName)
                {
                    return child.GetComponent<T>();
                }
                else
                {
                    if (child.childCount > 0)
                    {
                        returnValue = GetChildByNameRecursively<T>(child, childName);
                    }
                }

                // returnValue is only set by the recursive call; a non-null result ends the loop,
                // otherwise the next sibling is tried.
                if (returnValue)
                {
                    return returnValue;
                }
            }
        }
        return default(T);
    }

    //--
    //-- Create array with gameobjects by name.
    //--
    public static GameObject[] CreateGameObjectsListByName(string name)
    {
        // FindObjectsOfType scans every active object in the loaded scenes, skipping inactive
        // ones, so the cost grows with scene size.
        Transform[] allObjects = Object.FindObjectsOfType<Transform>();
        List<GameObject> matchingObjects = new List<GameObject>();
        for (int i = 0; i < allObjects.Length; i++)
        {
            if (allObjects[i].name == name)
            {
                matchingObjects.Add(allObjects[i].gameObject);
            }
        }
        return matchingObjects.ToArray();
    }

    //--
    //-- Set sorting order recursively in group child with 2D sprite renderers.
    //--
    public static void SetSortingOrderRecursively(GameObject parent, int sortingOrder)
    {
        // Includes parent's own SpriteRenderer and only active ones; all of them get the same
        // order value.
        SpriteRenderer[] renderers = parent.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0, count = renderers.Length; i < count; i++)
        {
            renderers[i].sortingOrder = sortingOrder;
        }
    }

    //--
    //-- Set sorting layer name for all group childs
    //--
    public static void SetSortingLayerNameRecursively(GameObject parent, string sortingLayerName)
    {
        SpriteRenderer[] renderers = parent.GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0, count = renderers.Length; i < count; i++)
        {
            renderers[i].sortingLayerName = sortingLayerName;
        }
    }

    //--
    //-- Set sorting layer recursively for triggers / tools etc.
    //--
    public static void SetLayerRecursively(GameObject go, string layer)
    {
        // Only descendants change layer; go keeps its own. The layer name is resolved again at
        // every level of recursion.
        int childCount = go.transform.childCount;
        int layerID = LayerMask.NameToLayer(layer);
        for (int i = 0; i < childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            child.layer = layerID;
            SetLayerRecursively(child, layer);
        }
    }

    //--
    //-- NGUI Function to change scale on groups which have NGUI Widgets
    //--
    public static void NGUIScaleTo(GameObject go, float fromSize, float toSize, float duration)
    {
        // Activates first because an inactive object gets no Update, then sets a uniform start
        // scale for NGUI's TweenScale to animate to toSize over duration seconds.
        go.SetActive(true);
        go.transform.localScale = new Vector3(fromSize, fromSize, fromSize);
        TweenScale.Begin(go.gameObject, duration, new Vector3(toSize, toSize, toSize));
    }

    //--
    //-- Get distance - 2D
    //--
    public static float Get2DDistance(Vector3 pos1, Vector3 pos2)
    {
        // Each Vector3 converts implicitly to Vector2, dropping z, so only x and y count.
        return Vector2.Distance(pos1, pos2);
    }

    //--
    //-- Get distance - 2D - Square
    //--
    public static float Get2DDistanceSqr(Vector3 pos1, Vector3 pos2)
    {
        // The parameters are struct copies, so zeroing z leaves the caller's vectors untouched.
        // The result is squared and skips the root: (0,0,5) and (3,4,-2) give 25, so compare it
        // with squared thresholds.
        pos1.z = 0;
        pos2.z = 0;

        return (pos1 - pos2).sqrMagnitude;
    }

    //--
    //-- Check for BackWasPressed function while in menu's on PC games
    //--
    public static bool BackWasPressed()
    {
        {
            // True only on the frame Escape goes down, not while it is held.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                return true;
            }
        }

        return false;
    }

    //--
    //-- Get NGUI camera size
    //--
    public static Vector2 GetNGUICamSize(UIRoot uiRoot)
    {
        // Scales the screen to NGUI's virtual height. With activeHeight 540 on a 1920x1080 screen
        // the ratio is 0.5, giving 960 by 540.
        float remainder = ((float)uiRoot.activeHeight / Screen.height);
        float width = Mathf.Ceil(Screen.width * remainder);
        float height = Mathf.Ceil(Screen.height * remainder);

        return new Vector2(width, height);
    }

    //get next v in min , maxrange where all numbers are shown. If cycle reach max then returns reset back to min
    //index.
    public static int GetNextIndex(int v, int min, int max, bool cycle)
    {
        // With cycle, any overshoot jumps to the opposite bound: for 0..5, both 6 and 8 give 0 and
        // -1 gives 5. Without cycle the same inputs clamp to 5, 5 and 0.
        if (cycle && v > max)
            return min;
        if (cycle && v < min)
            return max;
        return Mathf.Clamp(v, min, max);
    }
}
