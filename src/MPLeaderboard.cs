/*
 * Shows the final kill list with the top scorer highlighted. It pays the local player 5 money per
 * kill into the saved Money preference and lets a rewarded ad double that payout. MainMenu returns
 * to the menu scene and disconnects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MPLeaderboard : MonoBehaviour
{

    [SerializeField]
    public GameObject leaderBoard;

    [SerializeField]
    public GameObject leaderBoardText;


    [SerializeField]
    public GameObject multMoney;
    [SerializeField]
    public Text money;



    private void Awake()
    {
        UpdateLeaderboard();
    }

    #region UI

    /// <summary>
    /// Builds the same list as MPGame's leaderboard, then adds the payout; each call adds the
    /// payout to Money again.
    /// </summary>
    [PunRPC]
    public void UpdateLeaderboard()
    {
        for (int i = 0; i < leaderBoard.transform.childCount; i++)
        {
            Destroy(leaderBoard.transform.GetChild(i).gameObject);
        }
        var players = PhotonNetwork.playerList;
        var maxId = 0;
        var max = 0;
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].GetScore() > max)
            {
                maxId = i;
                max = players[i].GetScore();
            }
        }
        for (int i = 0; i < players.Length; i++)
        {
            var tmp = Instantiate<GameObject>(leaderBoardText);
            // Parented with world position kept, so the scale is reset to one just after.
            tmp.transform.SetParent(leaderBoard.transform);

            tmp.transform.localScale = Vector3.one;
            tmp.GetComponent<Text>().text = players[i].NickName + "                     | " + players[i].GetScore() + " Kill";
            if (maxId == i && max != 0)
                tmp.GetComponent<Text>().color = Color.yellow;
        }
        leaderBoard.GetComponent<GridLayoutGroup>().SetLayoutHorizontal();


        // The payout is 5 per kill of the local player: 3 kills give 15.
        var count = PhotonNetwork.player.GetScore() * 5;
        money.text = count + "";
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + count);




    }












    public void MultMoney()
    {
        // On success the first payout is taken back and double is added, a net gain equal to the
        // payout. With 3 kills that leaves 30 earned instead of 15, and the button is hidden
        // afterwards.
        cdi.ad.AdsMaster.ShowReward((success) =>
        {
            if (success)
            {
                var count = PhotonNetwork.player.GetScore() * 5;
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - count);
                money.text = (count * 2) + "";
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + count * 2);
                multMoney.SetActive(false);
            }
        });
    }

    public void MainMenu()
    {
        StartCoroutine(IMainMenu());
    }

    private IEnumerator IMainMenu()
    {
        Loading.instance.Show();
        // A scaled wait, so it needs a nonzero time scale to finish.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("MainMenu_2");
        PhotonNetwork.Disconnect();
    }

    #endregion
}
