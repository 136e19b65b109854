/*
 * A list slot that shows its skill image white when unlocked and black when locked, refreshed
 * every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillListSlot : SkillSlot
    {
        public bool Unlocked;

        void Update()
        {
            if (Unlocked)
            {
                this.SkillImage.color = Color.white;
            }
            else
            {
                this.SkillImage.color = Color.black;
            }
        }
    }
