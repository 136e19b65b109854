/*
 * Tags a dialogue GameObject with an integer Id.
 */
using UnityEngine;

public class PlayerDialogue : MonoBehaviour 
{
    public int Id;
}
