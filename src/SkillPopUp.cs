/*
 * Shows a skill's name and description at a given position, with the unlock button visible only
 * for locked skills.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillPopUp : MonoBehaviour
    {
        public GameObject SkillName;
        public GameObject ItemDesc;
        public GameObject UnlockBtn;

        public Text SkillNameTxt;
        public Text SkillDescTxt;

        void Start()
        {

        }

        void Update()
        {
            
        }

        private void OnEnable()
        {

        }

        public void Initialize(SkillListSlot skillSlot, Vector3 pos)
        {
            // Shifts the pop-up left when it would pass the right screen edge; a width of 300 at x
            // 900 on a 1000-wide screen moves x to 700.
            if (this.transform.GetComponent<RectTransform>().rect.width + pos.x > Screen.width)
            {
                pos = new Vector3(Screen.width - this.transform.GetComponent<RectTransform>().rect.width,pos.y, pos.z);
            }
            
            this.transform.position = pos;
            this.gameObject.SetActive(true);
            this.SkillNameTxt.text = skillSlot.Skill.Name;
            this.SkillDescTxt.text = skillSlot.Skill.Description;
            this.UnlockBtn.SetActive(!skillSlot.Unlocked); 
        }
    }
