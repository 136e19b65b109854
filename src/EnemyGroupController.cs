/*
 * Shows an enemy group on the map, with a popup that lists its members while it is touched.
 * Initialize needs EnemyGroup set and must run after Start resets Infos. It writes one line per
 * distinct name with its count, hides the popup and health bar, and sizes the popup to fit the
 * text. Update watches a single touch: a touch that begins on any object tagged EnemyGroup opens
 * that object's popup, and lifting or cancelling the touch closes this controller's popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using LitJson;

public class EnemyGroupController : MovementController
{
    public EnemyGroup EnemyGroup;
    public GameObject GroupInfos;
    public List<string> EnemiesNames;
    public string Infos;

    public override void Start()
    {
        base.Start();
        EnemiesNames = new List<string>();
        Infos = string.Empty;
    }

    public void Initialize()
    {
        EnemiesNames = EnemyGroup.EnemyList.Select(e => e.Name).Distinct().ToList();
        foreach (var name in EnemiesNames)
        {
            // Example: three enemies named Wolf give the line "Wolf (3)" followed by a newline.
            Infos += name + " (" + EnemyGroup.EnemyList.FindAll(e => e.Name == name).Count + ")\n";
        }
        GroupInfos = this.transform.Find("EnemyCanvas/GroupInfos").gameObject;
        GroupInfos.SetActive(false);
        this.transform.Find("EnemyCanvas/HealthBG").gameObject.SetActive(false);
        var textGenerator = new TextGenerator();
        var infosText = this.transform.Find("EnemyCanvas/GroupInfos/Text").GetComponent<Text>();

        // Preferred size is measured with the Text's own settings, and the background gets 15
        // extra units each way as padding.
        var generationSettings = infosText.GetGenerationSettings(infosText.rectTransform.rect.size);
        var width = textGenerator.GetPreferredWidth(Infos, generationSettings);
        var height = textGenerator.GetPreferredHeight(Infos, generationSettings);
        
        GroupInfos.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 15, height + 15);
        this.transform.Find("EnemyCanvas/GroupInfos/Text").GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        this.transform.Find("EnemyCanvas/GroupInfos/Text").GetComponent<Text>().text = Infos;
    }

    public override void Update()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.gameObject.tag == "EnemyGroup")
                    {
                        // The controller on the hit object is used, so touching a group opens that
                        // group's popup, whichever controller detects the touch.
                        hit.transform.GetComponent<EnemyGroupController>().GroupInfos.SetActive(true);
                    }
                }
            }
            // Every group controller sees the end phase and hides its own popup, so all popups
            // close together.
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                GroupInfos.SetActive(false);
            }
        }
    }
}
