/*
 * Name label for a character. Awake picks the name, at random from a text resource for AI and from
 * PlayerPrefs for the player, and colors it red or white. Each frame the label follows the head
 * and shows the name with health under it, until the character dies.
 */
using UnityEngine;

public class Nickname : MonoBehaviour
{
    private CharacterController charController;
    private CharacterParts charParts;
    private CharacterParams charParams;

    [SerializeField] private TextMesh textMesh;
    public string nickName;
    public int kills;

    private GameObject crown;


    private void Awake()
    {
        charParams = GetComponent<CharacterParams>();
        charController = GetComponent<CharacterController>();
        charParts = GetComponent<CharacterParts>();
        textMesh.alignment = TextAlignment.Center;
        textMesh.anchor = TextAnchor.MiddleCenter;
        if (charController.isAI)
        {
            TextAsset nicknames = (TextAsset)Resources.Load("Nicknames");
            
            string[] lines = nicknames.text.Split('\n');
            // Each line of the Nicknames text is one candidate name.
            nickName = lines[UnityEngine.Random.Range(0, lines.Length)];
            textMesh.color = Color.red;
        }
        else
        {
            nickName = PlayerPrefs.GetString("Nickname");
            textMesh.color = Color.white;
            if (string.IsNullOrEmpty(nickName))
            {
                nickName = "Player";
            }
        }
        textMesh.text = nickName;
    }

    public void Update()
    {
        textMesh.transform.position = charParts.head.transform.position + Vector3.up * 3f;
        // Shows half of health in green rich text, so health 100 shows 50. While isDeath is true
        // the text is left alone, so the label set by Dead stays.
        if (!charParams.isDeath) textMesh.text = nickName + "\n<color=#00FF76FF>" + charParams.health/2 + "</color>";
    }

    public void Dead()
    {
        textMesh.text = "dead";
        textMesh.color = Color.black;
    }

    public void UpdateNickname()
    {
        // Unlike Awake, this applies no fallback name.
        string savedNickname = PlayerPrefs.GetString("Nickname");
        nickName = savedNickname;
        Debug.Log("Update nickname " + savedNickname);
        textMesh.text = savedNickname;
    }

    public void Reset()
    {
        // Restores the kill count, text and color that Awake set up.
        kills = 0;
        textMesh.text = nickName;
        if (charController.isAI)
        {
            textMesh.color = Color.red;
        }
        else
        {
            textMesh.color = Color.white;
        }
    }
}
