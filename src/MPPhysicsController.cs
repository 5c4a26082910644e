/*
 * Switches a character between live ragdoll physics and a frozen state that glides to a spawn
 * point. In the scene named MPLobby, Start enables physics. In any other scene it turns off the
 * controller and all child rigidbodies and colliders, picks a spawn point from the owner's seat
 * and lets Update ease the root toward it. EnablePhysics turns the controller, bodies and
 * colliders back on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MPPhysicsController : PhysicsController
{
    [SerializeField] bool isBot;
    [SerializeField] public bool autoDisablePhysics;
    List<Rigidbody2D> rbs = new List<Rigidbody2D>();
    List<Collider2D> cols = new List<Collider2D>();
    /// <summary>
    /// Point that Update eases toward while physics is off. It is zero until Move is called.
    /// </summary>
    Vector3 movePosition = Vector3.zero;

    bool physicsState = true;

    void Start()
    {
        rbs.AddRange(GetComponentsInChildren<Rigidbody2D>());
        cols.AddRange(GetComponentsInChildren<Collider2D>());
        
        if(SceneManager.GetActiveScene().name == "MPLobby")
        {
            PlayersState(true);
        } else
        {
            PlayersState(false);
        }

        
    }

    public void DisablePhysics()
    {
        Debug.Log("DisablePhysics");
        GetComponent<MPCharacterController>().enabled = false;
        foreach (var item in rbs)
        {
            item.simulated = false;
            // physicsState is set inside the loop, so with no rigidbodies it keeps its earlier
            // value.
            physicsState = false;
            item.velocity = Vector2.zero;
        }

        foreach (var item in cols)
        {
            item.enabled = false;
        }
    }

    public void EnablePhysics()
    {
        GetComponent<MPCharacterController>().enabled = true;
        foreach (var item in rbs)
        {
            item.simulated = true;
            physicsState = true;
        }

        foreach (var item in cols)
        {
            item.enabled = true;
        }
    }

    public void Move(Vector3 movePos)
    {
        movePosition = movePos;
    }

    public void Update()
    {
        if (!physicsState)
        {
            // Closes 5 × deltaTime of the gap each frame, about 8% at 60 fps.
            transform.position = Vector3.Lerp(transform.position, movePosition, Time.deltaTime * 5);
        }
    }

    public void PlayersState(bool actived)
    {
        var allPlayers = PhotonNetwork.playerList;

        int index = 0;

        if (!isBot)
        {
            // Humans take their place in the player list, counted from 1, and bots their
            // instantiation data (the seats after the players').
            index = System.Array.IndexOf(allPlayers, photonView.owner) + 1;
        }
        else
        {
            index = (int)photonView.instantiationData[0];
        }


        if (!actived)
        {
            DisablePhysics();
            Debug.Log("Player ID " + index);
            // Seat numbers start at 1, so the second player in the list uses spawnPoints[1].
            var newPos = MPGame.instance.currentLevel.spawnPoints[index - 1].position;
            Move(newPos);
            gameObject.GetComponent<CharacterParts>().Reset();
        }
        else
        {
            EnablePhysics();
            gameObject.GetComponent<CharacterParts>().StopReset();
        }
    }



}
