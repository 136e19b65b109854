/*
 * Counts a cooldown down each frame. StartCooldown arms it, and Ready turns true again once
 * ActualCd drops below zero.
 */
using UnityEngine;

public class SkillCooldown : MonoBehaviour {
    public float Cooldown;
    public float ActualCd;
    public bool Ready;

	void Start () {
        Ready = true;
        ActualCd = Cooldown;
	}

	void Update () {
        if (!Ready)
        {
            ActualCd -= Time.deltaTime;
            if (ActualCd < 0)
                Ready = true;
        }
	}

    public void StartCooldown()
    {
        ActualCd = Cooldown;
        Ready = false;
    }
}
