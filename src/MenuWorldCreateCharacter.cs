/*
 * Fills a menu scene with as many characters as mini-character prefabs were loaded, drawn at
 * random without repeats. Each character gets a water-splash effect scaled to the width of its
 * boat sprite. It is placed by cycling through characterSpots, clamped to stay near the screen,
 * and parented to the container. It also gets a MenuWorldCharController and faces toward this
 * object's x position.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuWorldCreateCharacter : MonoBehaviour
{
    [SerializeField]
    private Object[] availableCharacter;
    [SerializeField]
    private List<Object> availableCharacterList;
    [SerializeField]
    private GameObject container;

    [SerializeField]
    private Vector3[] characterSpots;

    private float boatDefaultWidth = 300.0f;

    void Awake()
    {
        container = CalriVel.GetChildByName(gameObject, "ObjectContainer");

        // The list is serialized, so entries set in the inspector are drawn from alongside the
        // prefabs loaded here.
        availableCharacter = Resources.LoadAll("Prefabs/Player/MiniCharacters/", typeof(GameObject));

        for (int i = 0; i < availableCharacter.Length; i++)
        {
            availableCharacterList.Add(availableCharacter[i]);
        }

        CreateCharacter();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;

        for (int i = 0; i < characterSpots.Length; i++)
        {
            Gizmos.DrawSphere(characterSpots[i], 0.4f);
        }
    }

    private void CreateCharacter()
    {
        int j = 0;

        for (int i = 0; i < availableCharacter.Length; i++)
        {
            // Removing the picked entry at the end of each iteration keeps a prefab from being
            // drawn twice.
            int clipRandomIndex = Random.Range(0, availableCharacterList.Count);
            float currentWidth = boatDefaultWidth;


            GameObject character = (GameObject)Instantiate(availableCharacterList[clipRandomIndex]);

            GameObject boat = CalriVel.GetChildByName(character, "BoatSprites");

            if (boat != null)
            {
                SpriteRenderer sonRender = boat.GetComponent<SpriteRenderer>();

                if (sonRender != null)
                {
                    // Sprite width in world units times 200 is compared with the 300 default: a
                    // 3-unit boat gives 600, which makes the splash twice as wide as the
                    // character's own x scale.
                    currentWidth = sonRender.bounds.size.x * 200;
                }
            }

            GameObject boatSplash = (GameObject)Instantiate(Resources.Load("Prefabs/FX/FX_Menu/FX_OpponentWater"));
            boatSplash.transform.localScale = new Vector3(character.transform.localScale.x * currentWidth / boatDefaultWidth, character.transform.localScale.y, 1);
            boatSplash.transform.parent = character.transform;
            boatSplash.transform.localPosition = new Vector3(0, 0, 0.2f);
            ParticleSystem ps = boatSplash.GetComponent<ParticleSystem>();
            ps.GetComponent<ParticleSystem>().startSize = ps.GetComponent<ParticleSystem>().startSize * 2;


            float charPos = characterSpots[j].x;

            // Keeps the spot at least 2 units inside each screen edge before the random offset of
            // up to 1 unit below is applied.
            if (charPos < Camera.main.transform.position.x - ScreenInfo.screenWidth / 2 + 2)
            {
                charPos = Camera.main.transform.position.x - ScreenInfo.screenWidth / 2 + 2;
            }
            else if (charPos > Camera.main.transform.position.x + ScreenInfo.screenWidth / 2 - 2)
            {
                charPos = Camera.main.transform.position.x + ScreenInfo.screenWidth / 2 - 2;
            }

            character.transform.position = new Vector3(Random.Range(charPos - 1, charPos + 1), characterSpots[j].y, 0.0f);

            // Cycles through the spots and wraps to the first, so characters beyond the spot count
            // reuse positions.
            if (characterSpots.Length > (j + 1))
            {
                j++;
            }
            else
            {
                j = 0;
            }

            character.transform.parent = container.transform;
            availableCharacterList.RemoveAt(clipRandomIndex);

            character.AddComponent<MenuWorldCharController>();

            // Characters left of this object face right and the rest face left, so all of them
            // look toward it.
            if (character.transform.position.x < gameObject.transform.position.x)
            {
                character.GetComponentInChildren<MenuWorldCharDynamite>().SetLookDirection(MenuWorldCharDynamite.LookDirection.RIGHT);
            }
            else
            {
                character.GetComponentInChildren<MenuWorldCharDynamite>().SetLookDirection(MenuWorldCharDynamite.LookDirection.LEFT);
            }
        }
    }
}
