/*
 * Swaps the active level and background. Every ChangeLevel overload ends in the LevelInfo one,
 * which instantiates an inactive copy, drops weapons and parks GameController's four characters on
 * spawn points with physics off. Two coroutines follow: one reveals the copy and, after a second,
 * destroys the previous level; the other fades the background out and back in with the new sprite.
 * idLevel is the rotation cursor that the index-free overload reads and advances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelChanger : MonoBehaviour
{
    [SerializeField]
    LevelInfo testLevel;
    [SerializeField]
    LevelInfo mainMenuLevel;
    public LevelInfo currentLevel;
    [SerializeField]
    SpriteRenderer backgroundSprite;

    [SerializeField]
    List<LevelInfo> levels = new List<LevelInfo>();

    public static LevelChanger instance;

    public int idLevel = 0;

    public void Awake()
    {
        instance = this;
    }

    public void TestLevel()
    {
        ChangeLevel(testLevel);
    }

    public void ChangeLevel(int id)
    {
        ChangeLevel(levels[id]);
    }

    public int GetNextLevel()
    {
        int id = idLevel;
        id++;
        // Wraps to the first level; e.g. idLevel 4 with five levels gives 0.
        if (id >= levels.Count)
        {
            id = 0;
        }

        return id;
    }

    public void ChangeLevel()
    {
        // Loads the level at the cursor, then advances and wraps the cursor, so repeated calls
        // cycle through the list.
        LevelInfo level = levels[idLevel];
        idLevel++;
        if (idLevel >= levels.Count)
            idLevel = 0;

        ChangeLevel(level);
    }

    public void MainMenu()
    {
        ChangeLevel(mainMenuLevel);
    }

    public void ChangeLevel(LevelInfo level)
    {
        GameObject go = Instantiate(level.gameObject);
        go.SetActive(false);
        LevelInfo lvl = go.GetComponent<LevelInfo>();
        List<GameObject> characters = GameController.instance.characters;
        for (int i = 0; i < 4; i++)
        {
            PhysicsController pc = characters[i].GetComponent<PhysicsController>();
            CharacterWeapons cw = characters[i].GetComponent<CharacterWeapons>();

            if (cw != null)
                if (cw.weapon != null)
                    cw.weapon.DropWeapon();

            pc.DisablePhysics();
            // Positions come from the passed prefab's spawnPoints, not the copy's, and it needs at
            // least four of them.
            pc.Move(level.spawnPoints[i].position);
            characters[i].GetComponent<CharacterParts>().Reset();
        }
        StartCoroutine(IChangeLevel(lvl));
        StartCoroutine(IChangeBackground(lvl));
    }

    IEnumerator IChangeLevel(LevelInfo level)
    {
        yield return null;

        if (currentLevel == null)
        {
            level.gameObject.SetActive(true);
            level.anim.Play("ShowLevel");

            currentLevel = level;
        }
        else
        {
            currentLevel.anim.Play("HideLevel");
            level.gameObject.SetActive(true);
            level.anim.Play("ShowLevel");

            // The old level plays its hide animation for one second before it is destroyed.
            yield return new WaitForSeconds(1f);

            Destroy(currentLevel.gameObject);
            currentLevel = level;
        }
    }

    IEnumerator IChangeBackground(LevelInfo level)
    {
        Color c = Color.white;

        // Alpha steps by 0.03 per fixed step, about 34 steps each way, and is then snapped to the
        // exact end value.
        for (float i = 1f; i > 0; i -= 0.03f)
        {
            c.a = i;

            backgroundSprite.color = c;

            yield return new WaitForFixedUpdate();
        }

        c.a = 0f;
        backgroundSprite.color = c;

        backgroundSprite.sprite = level.backgroundSprite;

        for (float i = 0f; i < 1f; i += 0.03f)
        {
            c.a = i;

            backgroundSprite.color = c;

            yield return new WaitForFixedUpdate();
        }

        c.a = 1f;
        backgroundSprite.color = c;
    }
}
