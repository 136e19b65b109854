/*
 * A bar slot that fires its skill through the player when the cooldown is ready, then restarts the
 * cooldown. Start derives the cooldown from the skill's speed plus the player's attack speed stat,
 * and SetSkill reruns Start so a newly assigned skill gets its own cooldown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillBarSlot : SkillSlot
    {
        public bool Selected;
        public SkillCooldown SkillCooldown;

        public Image SkillBg;

        public void Start()
        {
            if (Skill != null)
            {
                if (Skill.Speed != 0)
                {
                    // Speed 10 plus attack speed 10 gives 100 / 20 = 5; a skill speed of zero
                    // means no cooldown.
                    SkillCooldown.Cooldown = 100 / (Skill.Speed + GameData.Instance.Player.GetStat(EStatType.AttackSpeed));
                }
                else
                {
                    SkillCooldown.Cooldown = 0;
                }
            }
        }

        public void Trigger()
        {
            if (Skill != null && SkillCooldown.Ready)
            {
                GameData.Instance.Player.Attack();
                Skill.Trigger(GameData.Instance.Player.transform, GameData.Instance.Player.SkillSource);
                SkillCooldown.StartCooldown();
            }
        }


        public override void SetSkill(Skill skill)
        {
            base.SetSkill(skill);
            this.Start();
        }
    }
