/*
 * Aims a held weapon. Each physics step it pulls the right upper arm toward the target's head and
 * pushes the upper spine the other way. It drops the target once that target's MPCharacterParams
 * reports death, and it searches for a new target whenever none is set. The search takes every
 * object tagged Player except this one and the dead ones, and keeps the nearest.
 */
using System.Collections.Generic;
using UnityEngine;
using CnControls;

public class MPCharacterWeapons : MonoBehaviour
{
    CharacterParts charParts;
    MPCharacterController charControll;

    public bool usedWeapon;
    public MPWeapon weapon;
    public bool findWeapon;


    public Transform target;
    SimpleJoystick androidJoystickAim;

    List<GameObject> players = new List<GameObject>();
    public MPCharacterParams targetParams;

    void Start()
    {
        charParts = GetComponent<CharacterParts>();
        charControll = GetComponent<MPCharacterController>();
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        if (target != null)
            Gizmos.DrawLine(charParts.head.position, target.position);
    }

    float findTimer;
    public void FixedUpdate()
    {
        //"Hands forces"
        if (usedWeapon && target != null)
        {
            // Unit direction from the upper arm to the target.
            var point = -(charParts.rightHandUpper.transform.position - target.transform.position).normalized;

            // The pull acts one unit from the arm along its negative up axis, which also turns the
            // arm toward the target. The spine gets a nearly equal opposite force.
            charParts.rightHandUpper.AddForceAtPosition(point * 250, (Vector2)charParts.rightHandUpper.transform.position - (Vector2)charParts.rightHandUpper.transform.up);
            charParts.spineUpper.AddForce(-point * 255);
        }


        if (targetParams != null  && targetParams.isDeath)
        {
            targetParams = null;
            target = null;
            
        }

        // While there is no target, the tag search repeats every physics step.
        if(target == null)
        {
            GetTarget();
        }
    }

    void GetTarget()
    {
        players.Clear();
        players.AddRange(GameObject.FindGameObjectsWithTag("Player"));

        GameObject currentPlayer = players.Find(x => x == this.gameObject); // Находим себя
                                                                            //Удаляем себя из списка
        if (currentPlayer != null)
        {
            players.Remove(currentPlayer);
        }


        // Each tagged object is expected to carry MPCharacterParams.
        players.RemoveAll(x => x.GetComponent<MPCharacterParams>().isDeath == true);

        // With no candidates, FindClosest returns null and the exception from .transform is
        // caught, so target stays null until the next step.
        try
        {
            target = FindClosest(players).transform;
            targetParams = target.GetComponent<MPCharacterParams>();
            // targetParams is read from the root object, then target is narrowed to its head,
            // which the aiming force uses.
            target = target.GetComponent<CharacterParts>().head.transform;
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Scans linearly by the distance between root transforms. Ties keep the earlier object, and an
    /// empty list returns null.
    /// </summary>
    public GameObject FindClosest(List<GameObject> objs)
    {

        float closestDistance = 1e9f; GameObject closestObj = null;
        for (int i = 0; i < objs.Count; i++)
        {
            float dist = Vector3.Distance(transform.position, objs[i].transform.position);
            if (dist < closestDistance)
            {
                closestDistance = dist;
                closestObj = objs[i];
            }
        }
        return closestObj;
    }
}
