/*
 * Swaps the active level. A prefab from levels is copied, given the caller's PhotonView ID, and
 * its RequestOwnerShip is called. The copy is then shown by animation while the old level hides
 * and is destroyed, and the background sprite crossfades to the new level's image. idLevel keeps
 * the index so GetNextLevel can pick the following one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MPLevelChanger : MonoBehaviour
{
    [SerializeField]
    private LevelInfo mainMenuLevel;
    public LevelInfo currentLevel;

    [SerializeField]
    public List<LevelInfo> levels = new List<LevelInfo>();
    [SerializeField]
    private SpriteRenderer backgroundSprite;


    public static MPLevelChanger instance;

    public int idLevel = 0;

    private Vector3 movePos;

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Records the index before switching; an id outside the list throws from the indexer.
    /// </summary>
    public void ChangeLevel(int id, int viewID)
    {
        idLevel = id;
        var level = levels[id];
        ChangeLevel(level, viewID);
    }


    public int GetNextLevel()
    {
        var nextLevelID = idLevel;
        nextLevelID++;
        // Wraps to the first level: with 3 levels and idLevel 2, the next is 0.
        if (nextLevelID >= levels.Count)
        {
            nextLevelID = 0;
        }
        return nextLevelID;
    }


    public void MainMenu()
    {

    }

    #region HAZE

    public void ChangeLevel(LevelInfo level, int viewID)
    {
        // The copy starts inactive, so it stays hidden until IChangeLevel shows it.
        var lvl = Instantiate<GameObject>(level.gameObject);
        lvl.SetActive(false);
        var newLevel = lvl.GetComponent<LevelInfo>();
        // Assigns the view ID the caller supplies, so this copy uses that network identity.
        newLevel.GetComponent<PhotonView>().viewID = viewID;
        newLevel.RequestOwnerShip();


        var player = MPGame.instance.player;
        player.GetComponent<CharacterParts>().Reset();
        
        // The level swap and the background crossfade run side by side.
        StartCoroutine(IChangeLevel(newLevel));
        StartCoroutine(IChangeBackground(newLevel));
    }

    private IEnumerator IChangeLevel(LevelInfo level)
    {
        // Waits one frame before showing the level.
        yield return null;

        if (currentLevel == null)
        {
            level.gameObject.SetActive(true);
            level.anim.Play("ShowLevel");
            currentLevel = level;
        }
        else
        {
            // The old and new levels animate at once. The old one is destroyed a second later, and
            // only then does currentLevel change.
            currentLevel.anim.Play("HideLevel");
            level.gameObject.SetActive(true);
            level.anim.Play("ShowLevel");
            yield return new WaitForSeconds(1f);
            Destroy(currentLevel.gameObject);
            currentLevel = level;
        }

    }

    private IEnumerator IChangeBackground(LevelInfo level)
    {
        Color color = Color.white;
        // Alpha drops by 0.03 per physics step, about 34 steps, and the sprite is swapped only
        // while fully transparent.
        for (float alpha = 1f; alpha > 0f; alpha -= 0.03f)
        {
            color.a = alpha;
            backgroundSprite.color = color;

            yield return new WaitForFixedUpdate();
        }



        color.a = 0f;
        backgroundSprite.color = color;
        backgroundSprite.sprite = level.backgroundSprite;

        for (float alpha = 0f; alpha < 1f; alpha += 0.03f)
        {
            color.a = alpha;
            backgroundSprite.color = color;

            yield return new WaitForFixedUpdate();
        }
        // The loop steps stop short of exactly 1, so full opacity is set at the end.
        color.a = 1f;
        backgroundSprite.color = color;
    }

    #endregion
}
