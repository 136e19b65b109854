/*
 * Base for moving controllers: it clears IsMoving and gives the NavMeshAgent a random avoidance
 * priority from 0 to 99.
 */
using UnityEngine;
using System;

public class MovementController : MonoBehaviour
{
    public bool IsMoving;

    public virtual void Start()
    {
        IsMoving = false;
        this.GetComponent<UnityEngine.AI.NavMeshAgent>().avoidancePriority = UnityEngine.Random.Range(0, 100);
    }

    public virtual void Update()
    {

    }
}
