/*
 * A skill slot type that adds empty Start and Update methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AttackButton : SkillSlot
    {
        public void Start()
        {
            
        }

        void Update()
        {

        }
    }
