/*
 * Keeps one skill bar slot selected and marks it with a highlight background; the first slot is
 * selected at start. A pointer press on an object named Skill moves the highlight to the slot that
 * is that object's parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillBarManager : MonoBehaviour, IPointerDownHandler
    {
        public SkillBarSlot ActiveSkill;
        public Sprite SkillBg;
        public Sprite ActiveSkillBg;

        public const int numSkillBarSlots = 4;
        public SkillBarSlot[] SkillBarSlots = new SkillBarSlot[numSkillBarSlots];

        void Start()
        {
            ActiveSkill = SkillBarSlots[0];
            ActiveSkill.SkillBg.sprite = ActiveSkillBg;
        }

        public void OnPointerDown(PointerEventData ped)
        {
            // Only presses on an element named Skill change the selection; the SkillBarSlot sits
            // on its parent.
            if (ped.pointerEnter.name == "Skill")
            {
                if (ActiveSkill != null)
                {
                    ActiveSkill.SkillBg.sprite = SkillBg;
                }
                ActiveSkill = ped.pointerEnter.transform.parent.gameObject.GetComponent<SkillBarSlot>();
                ActiveSkill.SkillBg.sprite = ActiveSkillBg;
            }
        }
    }
