/*
 * One of several trigger volumes under a MainParker that together count car colliders inside a
 * parking spot through the parent's shared checks counter. In a regular spot, reaching four starts
 * the parked sequence and polls the car's speed every 0.1 s to set noVelo; a checkpoint spot needs
 * only one. With checkForAi, the first obstacle entering any instance triggers the AI win after
 * 1.8 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
public class ParkCheck : MonoBehaviour
{
    private MainParker mp;
    private Rigidbody r;
    public bool checkForAi = false;
    /// <summary>
    /// Static, so one counter is shared by every ParkCheck, and each instance's Start resets it to
    /// zero.
    /// </summary>
    public static int count = 0;

    private void Start()
    {
        mp = gameObject.GetComponentInParent<MainParker>();
        count = 0;
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Car")
        {
            // Caches the Rigidbody of the first car collider that enters; later entries reuse it.
            if (r == null)
                r = c.gameObject.GetComponentInParent<Rigidbody>();

            mp.checks++;
            // checks lives on the parent MainParker, so the four entries can come from different
            // ParkCheck volumes or from several colliders of one car.
            if (mp.checks == 4 && !mp._checkpoint)
            {
                StartCoroutine(mp.fullParked());
                StopCoroutine("CheckVelo");
                StartCoroutine(CheckVelo(r));
            }
            else
            {
                if (mp.checks == 1 && mp._checkpoint)
                    StartCoroutine(mp.fullParked());
            }
        }
        else
        {
             if (c.gameObject.tag == "Obstacles" && checkForAi)
            {
                count++;
                Debug.Log("entered AI:" + count);
                // Only the very first obstacle entry starts _AIWon; count keeps growing after
                // that.
                if (count != 1)
                    return;
                StartCoroutine(_AIWon());
            }
        }
    }

    private void OnTriggerStay(Collider obj)
    {
        if (obj.gameObject.tag != "Car" || mp._checkpoint)
            return;
        // Runs on every physics step while a car stays inside, and only for non-checkpoint spots.
        mp.SingleColliderPark();
    }

    private IEnumerator CheckVelo(Rigidbody r)
    {
        if (mp.checks == 4)
        {
            // The coroutine restarts itself every 0.1 s while checks stays at 4 and ends once it
            // drops; noVelo is only ever set to true here.
            if (r.velocity.magnitude < 0.4f)
                mp.noVelo = true;
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(CheckVelo(r));
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (c.gameObject.tag != "Car")
            return;
        // Exit mirrors enter, so checks tracks how many car colliders are currently inside.
        mp.checks--;
    }

    private IEnumerator _AIWon()
    {
        yield return new WaitForSeconds(1.8f);
        mp.AIwin();
    }
}
