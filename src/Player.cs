/*
 * Controls the player character from touch input, keeps its stats and health, and updates the
 * power and health text. FixedUpdate reads up to two touches and tracks them by fingerId in
 * TouchInputs. A short tap on the ground sets AttackPos and a facing direction, then triggers the
 * active skill. A held touch becomes a move direction applied through the CharacterController at
 * the Speed stat. ComputeStats rebuilds Stats from BaseStats, PlayerPower and the equipped
 * modules, and CurrHealth is taken from the resulting Health stat. TakeDamage and Heal adjust
 * CurrHealth and the health bar, and Update calls LoadMap(false) once health reaches zero.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using GooglePlayGames;


public class Player : MonoBehaviour {

    /// <summary>
    /// Indexed by the EStatType value cast to int, with five slots.
    /// </summary>
    private int[] Stats = new int[5];
    /// <summary>
    /// ComputeStats copies these into Stats. Awake fills Health, Power and Speed, and the remaining
    /// slots stay 0.
    /// </summary>
    private int[] BaseStats = new int[5];

    private Plane plane;

    public Vector3 direction;
    public Vector3 AttackPos;

    public Vector3 SpawnPoint;

    /// <summary>
    /// Computed as ceil(Power * e / 300): Power 100 gives ceil(0.906) = 1, and Power 1000 gives
    /// ceil(9.06) = 10.
    /// </summary>
    public float Bonus;

    public int CurrHealth;
    public int Gold;
    public int PlayerPower;

    public bool IsMoving;
    public bool IsAttacking;
    public bool Interact;
    public bool[] ActiveTouch;

    /// <summary>
    /// Vertical displacement passed to Move. It is zeroed while grounded and lowered by gravity
    /// only on steps where the player moves.
    /// </summary>
    public float VSpeed;
    public float Gravity = 9.8f;
    /// <summary>
    /// Seconds that IsAttacking stays true after an attack. During that time a move does not turn
    /// the player toward the move direction.
    /// </summary>
    public float LookAttackCd = 1.0f;
    public float[] AcumTime;

    public CharacterController CharacterController;

    public Image HealthBar;

    /// <summary>
    /// Time accumulated since IsAttacking was set. It is reset to 0 when it reaches LookAttackCd.
    /// </summary>
    public float LAActualCd;

    /// <summary>
    /// TakeDamageLaser checks this cooldown, so laser hits land at most once per cooldown period.
    /// </summary>
    public SkillCooldown LaserCd;

    public Transform SkillSource;

    public Text PowerTxt;
    public Text HealthTxt;
    public Animation Animation;

    /// <summary>
    /// Indexed directly by fingerId, so only fingers 0 and 1 have a slot.
    /// </summary>
    public TouchInput[] TouchInputs;

    public int GetStat(EStatType stat)
    {
        return Stats[(int)stat];
    }
    public int GetBaseStat(EStatType stat)
    {
        return BaseStats[(int)stat];
    }


    public void SetStat(EStatType stat, int value)
    {
        Stats[(int)stat] = value;
    }

    public void AddToStat(EStatType stat, int value)
    {
        Stats[(int)stat] += value;
    }

    /// <summary>
    /// Awake runs before Start, so BaseStats are filled before Start calls ComputeStats.
    /// </summary>
    void Awake()
    {
        BaseStats[(int)EStatType.Health] = 100;
        BaseStats[(int)EStatType.Power] = 0;
        BaseStats[(int)EStatType.Speed] = 50;
    }

	void Start () {
        plane = new Plane(Vector3.up, Vector3.zero);

        LAActualCd = 0;

        AcumTime = new float[2];
        ActiveTouch = new bool[2];
        TouchInputs = new TouchInput[2];

        for(int i = 0; i < 2; i++)
            TouchInputs[i] = new TouchInput();

        // Cooldown is set here, before the added component's own Start copies it into ActualCd.
        LaserCd = gameObject.AddComponent<SkillCooldown>();
        LaserCd.Cooldown = 0.3f;

        // Only outside fight and dungeon maps does the player take its saved position and
        // recompute stats; on those maps Stats are not rebuilt here.
        if (!GameData.Instance.FightMap && !GameData.Instance.DungeonFight)
        {
            transform.position = GameData.Instance.GameDataContainer.PlayerData.Position;

            ComputeStats();
        }

        // The player starts at full health using whatever Health value Stats hold at this point.
        CurrHealth = GetStat(EStatType.Health);

        direction = new Vector3();
        Animation["run"].speed = 1.3f;
        Animation["attack"].speed = 1.3f;
        Animation["runattack"].speed = 1.3f;
        // Putting the attack clips on layer 1 lets them take priority over the layer-0 run and
        // idle clips.
        Animation["attack"].layer = 1;
        Animation["runattack"].layer = 1;
        IsMoving = IsAttacking = Interact = false;

        CharacterController = GetComponent<CharacterController>();
        // Other rigidbodies and controllers no longer collide with this controller. Its own Move
        // calls still collide.
        CharacterController.detectCollisions = false;

        // Uses the same formula as ComputeStats; see Bonus.
        if (GetStat(EStatType.Power) != 0)
            Bonus = Mathf.Ceil(GetStat(EStatType.Power) * Mathf.Exp(1) / 100 / 3);
        else
            Bonus = 0.0f;
	}

	void FixedUpdate () {
        // Example: with LookAttackCd 1.0 and a 0.02 fixed step, IsAttacking clears after 50 steps.
        if (IsAttacking)
        {
            LAActualCd += Time.deltaTime;

            if(LAActualCd >= LookAttackCd)
            {
                LAActualCd = 0;
                IsAttacking = false;
            }
        }

        // A release before 0.2 seconds counts as a tap, which attacks. A longer hold turns into a
        // move.
        float touchTimeThreshold = 0.2f;

        // Reset on every step, so the player stops unless a held touch sets a direction during
        // this step.
        direction = Vector3.zero;

        if (CharacterController.isGrounded)
            VSpeed = 0;

        // While a menu is open, touches are ignored, direction stays zero and the player idles.
        if (Input.touchCount > 0 && !GameData.Instance.IsMenuOpen)
        {
            int touchCount;

            if (Input.touchCount > 2)
                touchCount = 2;
            else
                touchCount = Input.touchCount;

            Ray[] touchPointRay = new Ray[2];
            // Both raycasts below write this hit. The later steps use the point from the second,
            // masked raycast.
            RaycastHit touchPointRaycastHit = new RaycastHit();

            for (int i = 0; i < touchCount; i++)
            {
                int id = Input.GetTouch(i).fingerId;

                // The arrays are indexed by fingerId, so only fingers 0 and 1 are tracked; a finger
                // with a later id is ignored.
                if (id > 1)
                    continue;

                touchPointRay[id] = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);

                // Cleared for each touch, so opening a building or NPC only skips the move and
                // attack handling for that touch.
                Interact = false;

                // On a new touch, a building within 70 units or an NPC within 30 units is opened
                // instead of moving or attacking.
                if(Input.GetTouch(i).phase == TouchPhase.Began && Physics.Raycast(touchPointRay[id], out touchPointRaycastHit))
                {
                    if (touchPointRaycastHit.transform.gameObject.tag == "Building" && Vector3.Distance(this.transform.position, touchPointRaycastHit.transform.position) <= 70)
                    {
                        touchPointRaycastHit.transform.GetComponent<Building>().Initialize();
                        Interact = true;
                    }

                    if (touchPointRaycastHit.transform.gameObject.tag == "NPC" && Vector3.Distance(this.transform.position, touchPointRaycastHit.transform.position) <= 30)
                    {
                        touchPointRaycastHit.transform.GetComponent<Npc>().Initialize();
                        Interact = true;
                    }
                }
                    
                // The mask leaves out the Enemy, Ignore Raycast and Player layers, so the ray
                // reaches what lies behind them. The hit point becomes the move or attack target.
                if ((!Interact) && Physics.Raycast(touchPointRay[id], out touchPointRaycastHit, 9999999f, ~((1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("Ignore Raycast")) | (1 << LayerMask.NameToLayer("Player")))))
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        // point becomes true if any UI-layer element lies under the touch. Such a
                        // touch resets its hold time but is not activated.
                        bool point = false;

                        EventSystem eventSystem = EventSystem.current;
                        List<RaycastResult> results = new List<RaycastResult>();

                        PointerEventData eventData = new PointerEventData(eventSystem);
                        eventData.position = Input.GetTouch(i).position;
                        eventSystem.RaycastAll(eventData, results);

                        foreach(RaycastResult rr in results)
                        {
                            if (rr.gameObject.layer == LayerMask.NameToLayer("UI"))
                            {
                                point = true;
                                break;
                            }
                            else
                            {
                                point = false;
                            }
                        }

                        if (!point)
                        {
                            TouchInputs[id].Active = true;
                        }

                        TouchInputs[id].Holdtime = 0;
                    }

                    // Releasing an active touch ends it. If it was held for less than the
                    // threshold, it becomes an attack toward the hit point.
                    if(Input.GetTouch(i).phase == TouchPhase.Ended && TouchInputs[id].Active)
                    {
                        TouchInputs[id].Active = false;
                        TouchInputs[id].Move = false;

                        if (TouchInputs[id].Holdtime < touchTimeThreshold)
                        {
                            TouchInputs[id].Attack = true;
                            Vector3 rDirection = touchPointRaycastHit.point - transform.position;
                            rDirection.Normalize();
                            TouchInputs[id].Direction = rDirection;
                            AttackPos = touchPointRaycastHit.point;

                            // The target is pulled back to the active skill's Range along the tap
                            // direction. For example, with Range 10 and a tap 25 units away,
                            // AttackPos lands 10 units from the player.
                            if (GameData.Instance.SkillBarManager.ActiveSkill.Skill != null && Vector3.Distance(GameData.Instance.Player.AttackPos, transform.position) > GameData.Instance.SkillBarManager.ActiveSkill.Skill.Range)
                            {
                                AttackPos = transform.position + (rDirection * GameData.Instance.SkillBarManager.ActiveSkill.Skill.Range);
                            }
                        }
                    }

                    // Hold time grows only while the touch is active and its ray hits something.
                    // At 0.2 seconds the touch becomes a move toward the hit point.
                    if (TouchInputs[id].Active)
                    {
                        TouchInputs[id].Holdtime += Time.deltaTime;

                        if (TouchInputs[id].Holdtime >= touchTimeThreshold)
                        {                            
                            TouchInputs[id].Move = true;
                            direction = touchPointRaycastHit.point - transform.position;
                            direction.Normalize();
                            TouchInputs[id].Direction = direction;

                            // Only one finger moves the player at a time, so a finger that starts
                            // holding cancels the other finger's move.
                            if(TouchInputs[Inverse(id)].Move)
                            {
                                TouchInputs[Inverse(id)].Active = false;
                                TouchInputs[Inverse(id)].Move = false;
                            }
                        }
                    }
                }
            }

            // This runs after both fingers are read. An attack turns the player along the tap
            // direction flattened to the ground and fires the active skill once.
            foreach (var touch in TouchInputs)
            {
                if (touch.Attack)
                {
                    transform.forward = new Vector3(touch.Direction.x, 0, touch.Direction.z);

                    GameData.Instance.SkillBarManager.ActiveSkill.Trigger();
                    IsAttacking = true;

                    touch.Attack = false;
                }

                if (touch.Active && touch.Move)
                {
                    direction = touch.Direction;

                    // While attacking, the player keeps facing the attack direction but still
                    // moves.
                    if (!IsAttacking)
                    {
                        transform.forward = new Vector3(direction.x, 0, direction.z);
                    }                    
                }
            }
        }

        if (direction != Vector3.zero)
        {
            VSpeed -= Gravity*Time.deltaTime;

            // The horizontal step is Speed * deltaTime along a unit direction: Speed 50 with a
            // 0.02 step moves 1 unit. VSpeed is passed as a displacement without further scaling.
            CharacterController.Move(new Vector3(direction.x * (GetStat(EStatType.Speed) * Time.deltaTime), VSpeed, direction.z * (GetStat(EStatType.Speed) * Time.deltaTime)));
            IsMoving = true;
        }
        else
        {
            IsMoving = false;
            Animation.Stop("run");
        }

        if(IsMoving && Animation.name != "run")
            Animation.CrossFade("run");
        else if(!IsMoving && Animation.name != "idle")
            Animation.CrossFade("idle");
	}

    /// <summary>
    /// Returns the other tracked finger's index: 0 gives 1, and any other value gives 0.
    /// </summary>
    public int Inverse(int i)
    {
        if (i == 0)
            return 1;
        else
            return 0;
    }

    void Update()
    {
        PowerTxt.text = GetStat(EStatType.Power).ToString();

        // Achievements
        if (GetStat(EStatType.Power) > 1000)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_POWER_1000", 100.0, (bool success) => { });
        }
        if (GetStat(EStatType.Power) > 5000)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_POWER_5000", 100.0, (bool success) => { });
        }
        if (GetStat(EStatType.Power) > 10000)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_POWER_10000", 100.0, (bool success) => { });
        }
        if (GetStat(EStatType.Power) > 20000)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_POWER_20000", 100.0, (bool success) => { });
        }
        if (GetStat(EStatType.Power) > 50000)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_POWER_50000", 100.0, (bool success) => { });
        }
        if (GetStat(EStatType.Power) > 100000)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_POWER_100000", 100.0, (bool success) => { });
        }
        if (GetStat(EStatType.Power) > 150000)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_POWER_150000", 100.0, (bool success) => { });
        }
        if (GetStat(EStatType.Power) > 200000)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_POWER_200000", 100.0, (bool success) => { });
        }
        if (GetStat(EStatType.Power) > 300000)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_POWER_300000", 100.0, (bool success) => { });
        }

        HealthTxt.text = CurrHealth + "/" + GetStat(EStatType.Health);

        if(CurrHealth <= 0)
        {
            // Disabling the component stops Update, so the map load is requested only once.
            this.enabled = false;
            GameData.Instance.LoadMap(false);
        }
    }

    /// <summary>
    /// The running clip is chosen while moving, so the layer-1 attack plays over the run.
    /// </summary>
    public void Attack()
    {
        if (IsMoving)
            Animation.CrossFade("runattack");
        else
            Animation.CrossFade("attack");

        AudioManager.Instance.AttackSound();
    }

    /// <summary>
    /// Damage comes from the enemy skill looked up by id, not from the zone's Damage field. The bar
    /// fill is CurrHealth divided by the Health stat.
    /// </summary>
    public void TakeDamage(int id)
    {
        Skill skill = GameData.Instance.SkillContainer.FindEnemySkillById(id);

        int damage = skill.Damage;

        CurrHealth -= damage;

        HealthBar.fillAmount = (float)CurrHealth / GetStat(EStatType.Health);
    }

    /// <summary>
    /// Hits landing while LaserCd is cooling down are dropped, not queued.
    /// </summary>
    public void TakeDamageLaser(int id)
    {
        if (LaserCd.Ready)
        {
            LaserCd.StartCooldown();
            TakeDamage(id);
        }
    }

    /// <summary>
    /// Restores 6 percent of Health, using integer division, plus dmg, capped at Health. For
    /// example, Health 150 with dmg 20 heals 9 + 20 = 29.
    /// </summary>
    public void Heal(int dmg)
    {
        CurrHealth += (GetStat(EStatType.Health) * 6 / 100) + dmg;

        if (CurrHealth > GetStat(EStatType.Health))
            CurrHealth = GetStat(EStatType.Health);

        HealthBar.fillAmount = (float)CurrHealth / GetStat(EStatType.Health);
    }
    /// <summary>
    /// Power is set to base plus PlayerPower, and Health then gains half of that Power before any
    /// module bonus. Each filled slot adds Amount * Value to its module's stat. Example:
    /// PlayerPower 200 gives Power 200 and Health 100 + 100 = 200 before modules.
    /// </summary>
    public void ComputeStats()
    {
        for (int i = 0; i < Stats.Length; i++)
            SetStat((EStatType)i, GetBaseStat((EStatType)i));

        AddToStat(EStatType.Power, PlayerPower);
        AddToStat(EStatType.Health, GetStat(EStatType.Power) / 2);

        foreach (ModuleSlot ms in GameData.Instance.CharacterPanel.ModuleSlots)
        {
            if (ms.ItemData != null)
            {
                SetStat((ms.ItemData.Item as Module).Stat, GetStat((ms.ItemData.Item as Module).Stat) + ms.ItemData.Amount * (ms.ItemData.Item as Module).Value);
            }
        }

        // Recomputing stats also restores the player to full health.
        CurrHealth = GetStat(EStatType.Health);

        if (GetStat(EStatType.Power) != 0)
            Bonus = Mathf.Ceil(GetStat(EStatType.Power) * Mathf.Exp(1) / 100 / 3);
        else
            Bonus = 0.0f;

        // Power is sent to the leaderboard only when the local user is signed in.
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportScore(GetStat(EStatType.Power), "LEADERBOARD_ID_POWER", (bool success) => { });
        }
    }
    /// <summary>
    /// Only the saved position changes. The player is placed there the next time Start reads it
    /// outside fight maps.
    /// </summary>
    public void SpawnToSpawnPoint()
    {
        GameData.Instance.GameDataContainer.PlayerData.Position = SpawnPoint;
    }

    public void AddGold(int amount)
    {
        // Gold is added both to the current purse and to the lifetime statistics total.
        Gold += amount;
        GameData.Instance.GameDataContainer.GameStatisticsData.TotalGold += amount;
    }
}

/// <summary>
/// Per-finger state. Holdtime counts seconds held, Active marks a touch that began off the UI, and
/// Move and Attack record what the touch became.
/// </summary>
public class TouchInput
{
    public float Holdtime;
    public bool Active, Move, Attack;
    public Vector3 Direction;

    public TouchInput()
    {
        Holdtime = 0.0f;
        Active = Move = Attack = false;
        Direction = Vector3.zero;
    }

    public TouchInput(TouchInput touch)
    {
        this.Holdtime = touch.Holdtime;
        this.Active = touch.Active;
        this.Move = touch.Move;
        this.Attack = touch.Attack;
        this.Direction = touch.Direction;
    }

    /// <summary>
    /// Clears the three flags but leaves Holdtime and Direction as they were.
    /// </summary>
    public void Off()
    {
        Attack = false;
        Move = false;
        Active = false;
    }
}
