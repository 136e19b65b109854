/*
 * Base slot that holds a skill and its image. SetSkill stores the skill, shows its sprite and
 * enables the image, and subclasses extend SetSkill.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillSlot : MonoBehaviour
    {
        public Skill Skill;
        public Image SkillImage;


        public virtual void Start()
        {

        }

        void Update()
        {
            
        }

        public virtual void SetSkill(Skill skill)
        {
            this.Skill = skill;
            this.SkillImage.sprite = skill.Sprite;
            this.SkillImage.enabled = true;
        }


    }
