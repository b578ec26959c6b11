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
    /// Shared by all ParkCheck instances and reset to 0 by every Start.
    /// </summary>
    public static int count = 0;

    private void Start()
    {
        this.mp = this.gameObject.GetComponentInParent<MainParker>();
        count = 0;
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Car")
        {
            // Caches the rigidbody of the first car that enters.
            if (this.r == null)
                this.r = c.gameObject.GetComponentInParent<Rigidbody>();

            // checks is shared by the sibling triggers under one MainParker; each exit decrements
            // it.
            this.mp.checks++;
            // All four triggers touched means fully parked; in checkpoint mode, a single trigger
            // is enough.
            if (this.mp.checks == 4 && !this.mp._checkpoint)
            {
                this.StartCoroutine(this.mp.fullParked());
                this.StopCoroutine("CheckVelo");
                this.StartCoroutine(this.CheckVelo(this.r));
            }
            else
            {
                if (this.mp.checks == 1 && this.mp._checkpoint)
                    this.StartCoroutine(this.mp.fullParked());
            }
        }
        else
        {
             if (c.gameObject.tag == "Obstacles" && checkForAi)
            {
                ParkCheck.count++;
                UnityEngine.Debug.Log((object)("entered AI:" + ParkCheck.count));
                // Because count is shared, only the first AI entry after Start schedules the AI
                // win.
                if (ParkCheck.count != 1)
                    return;
                this.StartCoroutine(this._AIWon());
            }
        }
    }

    private void OnTriggerStay(Collider obj)
    {
        // Runs every physics step while a car stays inside, except in checkpoint mode.
        if (!(obj.gameObject.tag == "Car") || this.mp._checkpoint)
            return;
        this.mp.SingleColliderPark();
    }

    /// <summary>
    /// Polls every 0.1 s while all four checks are held, and sets noVelo when speed drops below
    /// 0.4. Polling stops once checks falls below 4.
    /// </summary>
    private IEnumerator CheckVelo(Rigidbody r)
    {
        if (this.mp.checks == 4)
        {
            if ((double) r.velocity.magnitude < 0.400000005960464)
                this.mp.noVelo = true;
            yield return (object)new WaitForSeconds(0.1f);
            this.StartCoroutine(this.CheckVelo(r));
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (!(c.gameObject.tag == "Car"))
            return;
        this.mp.checks--;
    }

    private IEnumerator _AIWon()
    {
        yield return (object)new WaitForSeconds(1.8f);
        this.mp.AIwin();
    }
}
