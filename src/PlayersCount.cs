/*
 * Shows the Photon player count on this object's Text label, refreshed every 2.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PlayersCount : MonoBehaviour 
{
    private Text label;

    private void Awake()
    {
        label = GetComponent<Text>();
        StartCoroutine(IShowPlayersCount());
    }

    private IEnumerator IShowPlayersCount()
    {
        while (true)
        {
            // The wait comes first, so the label keeps its original text for the first 2.5
            // seconds. Unity stops the loop if the object is deactivated.
            yield return new WaitForSeconds(2.5f);
            Debug.Log(PhotonNetwork.countOfPlayers);
            label.text = "Players: " + PhotonNetwork.countOfPlayers;
        }
    }
}
