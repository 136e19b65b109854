/*
 * Builds the skill list menu from the skill container the first time it is enabled, one slot per
 * skill. Dragging an unlocked slot shows a clone under the pointer, and dropping it over a skill
 * bar slot assigns that skill there. A pointer release on a skill, with no drag and no pop-up
 * open, opens a pop-up for it, and the next release closes the pop-up. Unlock acts on the slot
 * last opened in the pop-up: it spends one Capacity Enhancer from the inventory or shows the
 * failure view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillListManager : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        public SkillListSlot[] SkillListSlots;

        /// <summary>
        /// The slot last opened in the pop-up; Unlock changes this slot.
        /// </summary>
        private SkillListSlot onSlot;

        public bool Loaded;
        public bool Dragging;

        public GameObject SlotPrefab;
        public GameObject DraggedSlot;
        public GameObject SkillList;
        public GameObject UnlockUI;
        public GameObject FailedUnlockUI;


        public Image DraggedClone;
        public SkillPopUp SkillPopUp;

        /// <summary>
        /// True while the pop-up is shown, so the next pointer release closes it instead of opening
        /// another.
        /// </summary>
        private bool pointerDown;

        void Start()
        {

        }

        private void OnEnable() {            
            GameData.Instance.IsMenuOpen = true;
            this.Initialize();
            if (!PlayerPrefs.HasKey("noAds")) {
                GameData.Instance.AdManager.RequestBanner();
            }
        }
 
        private void OnDisable() {
            GameData.Instance.IsMenuOpen = false;
            if (!PlayerPrefs.HasKey("noAds")) {
                GameData.Instance.AdManager.CloseBanner();
            }
        }
        
        public void Initialize()
        {
            // Guards against building the slots twice, since OnEnable calls this method on every
            // enable.
            if (!Loaded)
            {
                this.SkillListSlots = new SkillListSlot[GameData.Instance.SkillContainer.Skills.Count];
                for (int i = 0; i < this.SkillListSlots.Count(); i++)
                {
                    // Slots are created under SkillList in container order, so slot i holds
                    // Skills[i].
                    this.SkillListSlots[i] =  Instantiate(this.SlotPrefab, this.SkillList.transform).GetComponent<SkillListSlot>();
                    this.SkillListSlots[i].SetSkill(GameData.Instance.SkillContainer.Skills[i]);
                }
                Loaded = true;

            }
            
        }

        public void OnBeginDrag(PointerEventData ped)
        {
            if (ped.pointerEnter.name == "Skill")
            {
                this.DraggedSlot = ped.pointerEnter.transform.parent.gameObject;
                // Locked skills cannot be dragged: Dragging stays false, so the later drag events
                // do nothing.
                if (this.DraggedSlot.GetComponent<SkillListSlot>().Unlocked)
                {
                    this.DraggedClone.sprite = ped.pointerEnter.GetComponent<Image>().sprite;
                    this.DraggedClone.enabled = true;
                    this.Dragging = true;
                }
            }
            
        }

        public void OnDrag(PointerEventData ped)
        {
            if (this.Dragging)
            {
                this.DraggedClone.transform.position = ped.position;
            }
        }

        public void OnEndDrag(PointerEventData ped)
        {
            if (this.Dragging)
            {
                this.Dragging = false;

                EventSystem eventSystem = EventSystem.current;
                List <RaycastResult> results = new List<RaycastResult>();
                // Collects every UI element under the drop point.
                eventSystem.RaycastAll(ped, results);

                // The skill is fetched again from the container by this id before it is assigned.
                int Id = this.DraggedSlot.GetComponent<SkillListSlot>().Skill.Id;
                foreach (RaycastResult result in results)
                {
                    SkillBarSlot slot = result.gameObject.GetComponent<SkillBarSlot>();
                    if (slot != null)
                    {
                        // Each SkillBarSlot among the hits gets the skill.
                        slot.SetSkill(GameData.Instance.SkillContainer.FindSkillById(Id));
                       
                    }
                }
                this.DraggedClone.enabled = false;
            }
        }

        void Update()
        {

        }

        public void OnPointerDown(PointerEventData ped)
        {
            
        }
        public void OnPointerUp(PointerEventData ped)
        {
            // With no drag and the pop-up closed, a release on a skill opens the pop-up; otherwise
            // a release closes an open pop-up.
            if (!this.Dragging && !this.pointerDown)
            {
                if (ped.pointerEnter.name == "Skill")
                {
                    onSlot = ped.pointerEnter.transform.parent.gameObject.GetComponent<SkillListSlot>();
                    SkillPopUp.Initialize(onSlot, ped.position);
                    this.pointerDown = true;
                }
            }
            else if (pointerDown)
            {
                SkillPopUp.gameObject.SetActive(false);
                this.pointerDown = false;
            }

        }

        public void OpenUnlockUI()
        {
            this.UnlockUI.SetActive(true);
            // The pop-up is hidden while the confirmation view is shown.
            SkillPopUp.gameObject.SetActive(false);
        }

        public void CloseUnlockUI()
        {
            this.UnlockUI.SetActive(false);
        }

        public void Unlock()
        {
            this.CloseUnlockUI();
            // Needs onSlot to be set, so a pop-up must have been opened first; whether the item
            // was removed decides between unlocking and the failure view.
            if (GameData.Instance.Inventory.RemoveItem("Capacity Enhancer", 1))
            {
                onSlot.Unlocked = true;
            }
            else
            {
                this.OpenFailedUnlockUI();
            }
        }

        public void OpenFailedUnlockUI()
        {
            this.FailedUnlockUI.SetActive(true);
        }

        public void CloseFailedUnlockUI()
        {
            this.FailedUnlockUI.SetActive(false);
        }
    }
