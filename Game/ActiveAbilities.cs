/*
 * Runs the game's ten timed abilities. Each ability moves from Ready to Active to Recharging and
 * back to Ready, measured against Unity's Time.time. Each frame, Update advances the abilities
 * bought so far and reads their hotkeys. Abilities are bought strictly in index order, so the
 * purchase count also acts as an unlock boundary. Artifact changes feed new durations and recharge
 * lengths through Recalculate. Boss kills grant free stacked activations, and ToJson/FromJson
 * carry purchase count, dimension shifts, cooldowns and active time across sessions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;

/// <summary>
/// Abilities are reached through the static instance set in Awake, so exactly one of these
/// components is expected in the scene.
/// </summary>
public class ActiveAbilities : MonoBehaviour {

	public class AbilityChangedEvent : UnityEvent {}
	public AbilityChangedEvent onAbilityChanged = new AbilityChangedEvent();

	/// <summary>
	/// Holds one ability's timers as absolute Time.time moments rather than countdowns. The state
	/// changes only when UpdateAbility compares those moments to the clock, or when a setter forces
	/// a state.
	/// </summary>
	public class Ability : Upgrade {

		public enum State {
			Ready,
			Active,
			Recharging
		}

		public class AbilityChangedEvent : UnityEvent {}
		public AbilityChangedEvent onActivated = new AbilityChangedEvent();
		public AbilityChangedEvent onRecharging = new AbilityChangedEvent();
		public AbilityChangedEvent onReady = new AbilityChangedEvent();

		/// <summary>
		/// The base values are fixed in Awake. Recalculate derives durationSeconds and
		/// rechargeSeconds from them, and the timers use only the derived pair.
		/// </summary>
		public int baseDurationSeconds;
		public int baseRechargeSeconds;

		public int durationSeconds;
		public int rechargeSeconds;

		public string quickKey;

		private State state;
		private float deactivateTime;
		private float rechargedTime;

		private Stats.Stat timelineMaxMaxDamage;
		private Stats.Stat maxMaxDamage;

		public State GetState() {
			return state;
		}

		/// <summary>
		/// Truncates toward zero, so 12.7 seconds left reports 12. It returns 0 once the moment has
		/// passed, whatever the state.
		/// </summary>
		public int GetSecondsUntilRecharged() {
			if(Time.time > rechargedTime) {
				return 0;
			}
			else {
				return (int)(rechargedTime - Time.time);
			}
		}

		/// <summary>
		/// Used when loading. A value of zero or less makes the ability ready at once. A positive
		/// value starts a recharge from now without an active phase.
		/// </summary>
		public void SetSecondsUntilRecharged(int seconds) {
			if(seconds <= 0) {
				rechargedTime = 0;
				state = State.Ready;
				onReady.Invoke();
			}
			else {
				rechargedTime = Time.time + seconds;
				state = State.Recharging;
				onRecharging.Invoke();
			}
		}

		/// <summary>
		/// Gives the share of the current phase still left, going from 1 down to 0. With 15 of 30
		/// active seconds left, the result is 0.5.
		/// </summary>
		public float GetNormalizedTimeRemaining() {
			if(state == State.Active) {
				return (deactivateTime - Time.time) / durationSeconds;
			}
			else if(state == State.Recharging) {
				return (rechargedTime - Time.time) / rechargeSeconds;
			}
			return 0f;
		}

		/// <summary>
		/// Schedules both phase ends at once. With 30 s duration and 60 s recharge at time 100, it
		/// deactivates at 130 and is ready at 190.
		/// </summary>
		public void Activate() {
			if(state != State.Ready) {
				return;
			}

			deactivateTime = Time.time + durationSeconds;
			rechargedTime = deactivateTime + rechargeSeconds;
			state = State.Active;
			onActivated.Invoke();
		}

		/// <summary>
		/// Free activations add half the duration, using integer division (30 becomes 15). They
		/// stack onto a still-running deactivateTime; otherwise they count from now. The state is
		/// forced to Active without checking it, and rechargedTime is left as it was.
		/// </summary>
		public void ActivateFree() {
			deactivateTime = Mathf.Max(Time.time + durationSeconds / 2, (deactivateTime + durationSeconds / 2));
			state = State.Active;
			onActivated.Invoke();
			
			// track time re maximum
			if(timelineMaxMaxDamage == null) {
				timelineMaxMaxDamage = Stats.Instance.GetStat("Timeline Max Max Damage");
				maxMaxDamage = Stats.Instance.GetStat("Max Max Damage");
			}
			float t = deactivateTime - Time.time;
			timelineMaxMaxDamage.value = System.Math.Max(t, timelineMaxMaxDamage.value);
			if(timelineMaxMaxDamage.value > maxMaxDamage.value) {
				maxMaxDamage.value = timelineMaxMaxDamage.value;
				UIAlerts.ShowAlert("New Maximum Damage Record", ClickerUtils.FormatSeconds((int)maxMaxDamage.value));
			}
		}

		/// <summary>
		/// Only one state step per call. An ability whose rechargedTime has already passed still
		/// spends one call in Recharging before it becomes Ready.
		/// </summary>
		public void UpdateAbility() {
			switch(state) {
				case State.Active:
					if(Time.time >= deactivateTime) {
						state = State.Recharging;
						onRecharging.Invoke();
					}
					break;
			
				case State.Recharging:
					if(Time.time >= rechargedTime) {
						state = State.Ready;
						onReady.Invoke();
					}
					break;
			}
		}

		/// <summary>
		/// In the Ready state this returns the full duration a fresh activation would run, not
		/// zero.
		/// </summary>
		public int GetRemainingSeconds() {
			if(state == State.Active) {
				return (int)(deactivateTime - Time.time);
			}
			else if(state == State.Recharging) {
				return (int)(rechargedTime - Time.time);
			}
			return durationSeconds;
		}

		public int GetRemainingActiveSeconds() {
			if(state == State.Active) {
				return (int)(deactivateTime - Time.time);
			}
			else {
				return 0;
			}
		}

		/// <summary>
		/// Only moves the ready moment earlier. A Ready ability is not affected, because only the
		/// Recharging state reads rechargedTime.
		/// </summary>
		public void ReduceCooldown(int seconds) {
			rechargedTime -= seconds;
		}

		/// <summary>
		/// Resets to Ready without invoking onReady, so listeners are not told here.
		/// </summary>
		public void DoTimeWarp() {
			rechargedTime = 0;
			deactivateTime = 0;
			state = State.Ready;
		}

		/// <summary>
		/// Abilities with a zero base duration, here Dimension Shift and Cooldown, stay at zero
		/// whatever bonus is given. For example, base 30 with +10 gives 40, and a 60 s recharge
		/// with mod 0.5 gives floor(30) = 30.
		/// </summary>
		public void Recalculate(int durationAddSeconds, float rechargeMod) {
			if(baseDurationSeconds > 0) {
				durationSeconds = baseDurationSeconds + durationAddSeconds;
			}
			else {
				durationSeconds = 0;
			}
			rechargeSeconds = Mathf.FloorToInt(baseRechargeSeconds * rechargeMod);
			// This caps a pending recharge at the new full recharge length, counted from the end of
			// an active period, so a lower rechargeMod shortens a cooldown that is already running.
			// A higher rechargeMod never lengthens one.
			float rechargeStart = Mathf.Max(Time.time, deactivateTime);
			if(rechargedTime > rechargeStart + rechargeSeconds) {
				rechargedTime = rechargeStart + rechargeSeconds;
			}
		}

		/// <summary>
		/// Restores a saved active period counted from now. A zero or negative value leaves the
		/// state as it is.
		/// </summary>
		public void SetActiveTime(float newTime) {
			if(newTime > 0f) {
				deactivateTime = Time.time + newTime;
				state = State.Active;
				onActivated.Invoke();
			}
		}

	}

	/// <summary>
	/// Indexed the same way as the abilities array in Awake, so it needs at least ten sprites.
	/// </summary>
	public Sprite[] abilitySprites;

	/// <summary>
	/// The enum order must match the array slots filled in Awake, because values are cast straight
	/// to indices.
	/// </summary>
	public enum AbilityType {
		AutomaticFire,			// Rapid Fire
		SpreadShots,			// Spread Shot
		TeamWork,
		AugmentedAim,
		Overcharged,
		GoldRush,
		DimensionShift,			// Dimension Shift
		ExplosiveShots,
		PunchThrough,			// Punch Through
		Cooldown,				// Reduce cooldowns 1hr
	}

	private Ability[] abilities;

	/// <summary>
	/// Counts the bought abilities, which are always the first N slots. Update, activation and
	/// cooldown loops treat only indices below it as unlocked.
	/// </summary>
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt curPurchasedAbilities = 0;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt curDimensionShifts = 0;
	public Stats stats;
	private Stats.Stat statTotalDimensionShifts;

	/// <summary>
	/// Set by a boss kill and consumed by the next enemy spawn, so each kill grants one free
	/// activation round.
	/// </summary>
	private bool bossJustDestroyed = false;

	public UIAlerts uiAlerts;

	static int lastAbilityUsed;

	private static ActiveAbilities instance = null;

	/// <summary>
	/// Builds the ten abilities in enum order. Quick keys are "1" to "9", with "0" for Cooldown.
	/// Cost rises with the slot index through GetCostForLevel.
	/// </summary>
	void Awake() {
		instance = this;

		abilities = new Ability[10];

		int i = 0;
		abilities[i] = new Ability();
		abilities[i].shortName = "Automatic Fire";
		abilities[i].descriptionDelegate = () => {
			return string.Format("Automatically fire {0} times per second for {1} seconds", Artifacts.GetRapidFireBulletsPerSecond(), 30 + Artifacts.GetAbilityDurationAddSeconds());
		};
		abilities[i].baseDurationSeconds = 30;
		abilities[i].baseRechargeSeconds = 60;
		abilities[i].sprite = abilitySprites[i];
		abilities[i].cost = GetCostForLevel(i);
		abilities[i].levelRequired = -1;
		abilities[i].quickKey = (i+1).ToString();

		i = 1;
		abilities[i] = new Ability();
		abilities[i].shortName = "Spread Shots";
		abilities[i].descriptionDelegate = () => {
			return string.Format("Click Pistol does spread attack for {0} seconds", 30 + Artifacts.GetAbilityDurationAddSeconds());
		};
		abilities[i].baseDurationSeconds = 30;
		abilities[i].baseRechargeSeconds = 180;
		abilities[i].sprite = abilitySprites[i];
		abilities[i].cost = GetCostForLevel(i);
		abilities[i].levelRequired = -1;
		abilities[i].quickKey = (i+1).ToString();

		i = 2;
		abilities[i] = new Ability();
		abilities[i].shortName = "Team Work";
		abilities[i].descriptionDelegate = () => {
			return string.Format("{0}x Team DPS for {1} seconds", Artifacts.GetTeamWorkDPSMultiplier(), 30 + Artifacts.GetAbilityDurationAddSeconds());
		};
		abilities[i].baseDurationSeconds = 30;
		abilities[i].baseRechargeSeconds = 600;
		abilities[i].sprite = abilitySprites[i];
		abilities[i].cost = GetCostForLevel(i);
		abilities[i].levelRequired = -1;
		abilities[i].quickKey = (i+1).ToString();

		i = 3;
		abilities[i] = new Ability();
		abilities[i].shortName = "Augmented Aim";
		abilities[i].descriptionDelegate = () => {
			return string.Format("{0}x Critical Strike chance for {1} seconds", Artifacts.GetAdditionalAugmentedAim().ToString("0.0"), 30 + Artifacts.GetAbilityDurationAddSeconds());
		};
		abilities[i].baseDurationSeconds = 30;
		abilities[i].baseRechargeSeconds = 1800;
		abilities[i].sprite = abilitySprites[i];
		abilities[i].cost = GetCostForLevel(i);
		abilities[i].levelRequired = -1;
		abilities[i].quickKey = (i+1).ToString();

		i = 4;
		abilities[i] = new Ability();
		abilities[i].shortName = "Overcharged";
		abilities[i].descriptionDelegate = () => {
			return string.Format("{0}x Critical Strike multiplier for {1} seconds", Artifacts.GetAdditionalOverchargedMultiplier(), 30 + Artifacts.GetAbilityDurationAddSeconds());
		};
		abilities[i].baseDurationSeconds = 30;
		abilities[i].baseRechargeSeconds = 1800;
		abilities[i].sprite = abilitySprites[i];
		abilities[i].cost = GetCostForLevel(i);
		abilities[i].levelRequired = -1;
		abilities[i].quickKey = (i+1).ToString();

		i = 5;
		abilities[i] = new Ability();
		abilities[i].shortName = "Gold Rush";
		abilities[i].descriptionDelegate = () => {
			return string.Format("{0}x Gold dropped for {1} seconds", Artifacts.GetGoldRushMultiplier(), 30 + Artifacts.GetAbilityDurationAddSeconds());
		};
		abilities[i].baseDurationSeconds = 30;
		abilities[i].baseRechargeSeconds = 1800;
		abilities[i].sprite = abilitySprites[i];
		abilities[i].cost = GetCostForLevel(i);
		abilities[i].levelRequired = -1;
		abilities[i].quickKey = (i+1).ToString();

		i = 6;
		abilities[i] = new Ability();
		abilities[i].shortName = "Dimension Shift";
		abilities[i].descriptionDelegate = () => {
			return string.Format("Increase Team DPS by {0}% for the duration of this timeline", ((Artifacts.GetDimensionShiftMultiplier() - 1) * 100).ToString("0"));
		};
		abilities[i].baseDurationSeconds = 0;
		abilities[i].baseRechargeSeconds = 28800;
		abilities[i].sprite = abilitySprites[i];
		abilities[i].cost = GetCostForLevel(i);
		abilities[i].levelRequired = -1;
		abilities[i].quickKey = (i+1).ToString();
		// Dimension Shift and Cooldown do their work through onActivated listeners. The other
		// abilities only expose their Active state for other code to check.
		abilities[i].onActivated.AddListener(OnDimensionShiftActivated);

		i = 7;
		abilities[i] = new Ability();
		abilities[i].shortName = "Explosive Shots";
		abilities[i].descriptionDelegate = () => {
			return string.Format("{0}x Click Pistol damage for {1} seconds", Artifacts.GetExplosiveShotsMultiplier(), 30 + Artifacts.GetAbilityDurationAddSeconds());
		};
		abilities[i].baseDurationSeconds = 30;
		abilities[i].baseRechargeSeconds = 3600;
		abilities[i].sprite = abilitySprites[i];
		abilities[i].cost = GetCostForLevel(i);
		abilities[i].levelRequired = -1;
		abilities[i].quickKey = (i+1).ToString();

		i = 8;
		abilities[i] = new Ability();
		abilities[i].shortName = "Punchthrough";
		abilities[i].descriptionDelegate = () => {
			return string.Format("Click Pistol punches through multiple enemies for {0}s", 30 + Artifacts.GetAbilityDurationAddSeconds());
		};
		abilities[i].baseDurationSeconds = 30;
		abilities[i].baseRechargeSeconds = 3600;
		abilities[i].sprite = abilitySprites[i];
		abilities[i].cost = GetCostForLevel(i);
		abilities[i].levelRequired = -1;
		abilities[i].quickKey = (i+1).ToString();

		i = 9;
		abilities[i] = new Ability();
		abilities[i].shortName = "Cooldown";
		abilities[i].descriptionDelegate = () => {
			return "Reduce all cooldowns by 1 hour";
		};
		abilities[i].baseDurationSeconds = 0;
		abilities[i].baseRechargeSeconds = 3600;
		abilities[i].sprite = abilitySprites[i];
		abilities[i].cost = GetCostForLevel(i);
		abilities[i].levelRequired = -1;
		abilities[i].quickKey = "0";
		abilities[i].onActivated.AddListener(OnCooldownActivated);

		statTotalDimensionShifts = stats.GetStat("Total Dimension Shifts");
	}

	/// <summary>
	/// Recalculate runs here rather than in Awake, so artifact bonuses apply before the first
	/// Update.
	/// </summary>
	void Start() {
		Arena.onMajorBossDestroyed.AddListener(OnMajorBossDestroyed);
		Arena.onMiniBossDestroyed.AddListener(OnMiniBossDestroyed);
		Arena.onEnemySpawned.AddListener(OnEnemySpawned);
		Artifacts.onArtifactChanged.AddListener(OnArtifactChanged);
		Recalculate();
	}

	void OnDestroy() {
		Arena.onMajorBossDestroyed.RemoveListener(OnMajorBossDestroyed);
		Arena.onMiniBossDestroyed.RemoveListener(OnMiniBossDestroyed);
		Arena.onEnemySpawned.RemoveListener(OnEnemySpawned);
		Artifacts.onArtifactChanged.RemoveListener(OnArtifactChanged);
	}

	void OnArtifactChanged() {
		Recalculate();
	}

	void Recalculate() {
		int durationAddSeconds = Artifacts.GetAbilityDurationAddSeconds();
		float rechargeMod = Artifacts.GetAbilityRechargeMod();
		for(int i = 0; i < abilities.Length; i++) {
			abilities[i].Recalculate(durationAddSeconds, rechargeMod);
		}
	}

	void Update () {
		// process unlocked abilities
		for(int i = 0; i < curPurchasedAbilities; i++) {
			var a = abilities[i];
			a.UpdateAbility();

			if(Input.GetKeyDown(a.quickKey)) {
				a.Activate();
			}
		}

		// Space triggers the same set as ActivateAll, which leaves out Dimension Shift and
		// Cooldown.
		if(Input.GetKeyDown(KeyCode.Space)) {
			ActivateAll();
		}
	}

	/// <summary>
	/// Matches the group id against the quick key strings, so "3" triggers Team Work once bought.
	/// </summary>
	public static void ActivateAbilityGroup(string groupId) {
		for(int i = 0; i < instance.curPurchasedAbilities; i++) {
			var a = instance.abilities[i];
			if(a.quickKey == groupId) {
				a.Activate();
			}
		}
	}

	/// <summary>
	/// Activate ignores abilities that are not Ready, so abilities that are running or recharging
	/// are skipped without effect.
	/// </summary>
	public static void ActivateAll() {
		int[] indicesToActivate = new int[] {
			(int)AbilityType.AutomaticFire,
			(int)AbilityType.SpreadShots,
			(int)AbilityType.TeamWork,
			(int)AbilityType.AugmentedAim,
			(int)AbilityType.Overcharged,
			(int)AbilityType.GoldRush,
			(int)AbilityType.ExplosiveShots,
			(int)AbilityType.PunchThrough
		};
		for(int i = 0; i < indicesToActivate.Length; i++) {
			if(indicesToActivate[i] < instance.curPurchasedAbilities) {
				instance.abilities[indicesToActivate[i]].Activate();
			}
		}
	}

	void OnMajorBossDestroyed() {
		bossJustDestroyed = true;
	}

	void OnMiniBossDestroyed() {
		bossJustDestroyed = true;
	}

	void OnEnemySpawned() {
		if(bossJustDestroyed) {
			bossJustDestroyed = false;
			ActivateAbilitiesForFree();
		}
	}

	/// <summary>
	/// Gives nothing and shows no message until at least one ability is bought. Because
	/// ActivateFree stacks, repeated boss kills lengthen active time that is already running.
	/// </summary>
	void ActivateAbilitiesForFree() {
		if(curPurchasedAbilities == 0) {
			return;
		}
		uiAlerts.ShowMessage("Boss Defeated Reward", "Maximum Damage");
		int[] indicesToActivate = new int[] {
			(int)AbilityType.AutomaticFire,
			(int)AbilityType.SpreadShots,
			(int)AbilityType.TeamWork,
			(int)AbilityType.AugmentedAim,
			(int)AbilityType.Overcharged,
			(int)AbilityType.GoldRush,
			(int)AbilityType.ExplosiveShots,
			(int)AbilityType.PunchThrough
		};
		for(int i = 0; i < indicesToActivate.Length; i++) {
			if(indicesToActivate[i] < curPurchasedAbilities) {
				abilities[indicesToActivate[i]].ActivateFree();
			}
		}
	}

	/// <summary>
	/// Same free round as a boss reward, but with a caller-supplied alert and no check that
	/// anything is bought.
	/// </summary>
	public static void FreeMaximumDamage(string alertMessage) {
		instance.uiAlerts.ShowMessage(alertMessage, "Maximum Damage");
		int[] indicesToActivate = new int[] {
			(int)AbilityType.AutomaticFire,
			(int)AbilityType.SpreadShots,
			(int)AbilityType.TeamWork,
			(int)AbilityType.AugmentedAim,
			(int)AbilityType.Overcharged,
			(int)AbilityType.GoldRush,
			(int)AbilityType.ExplosiveShots,
			(int)AbilityType.PunchThrough
		};
		for(int i = 0; i < indicesToActivate.Length; i++) {
			if(indicesToActivate[i] < instance.curPurchasedAbilities) {
				instance.abilities[indicesToActivate[i]].ActivateFree();
			}
		}
	}

	public static Ability[] GetAbilities() {
		return instance.abilities;
	}

	public static bool IsAbilityActive(AbilityType abilityType) {
		return instance.abilities[(int)abilityType].GetState() == Ability.State.Active;
	}

	public static Ability GetAbility(AbilityType abilityType) {
		return instance.abilities[(int)abilityType];
	}

	public static double LevelUpCost() {
		return instance.GetCostForLevel(instance.curPurchasedAbilities);
	}

	/// <summary>
	/// Computes floor(250 × 90^level): 250 at level 0, 22,500 at level 1 and 2,025,000 at level 2.
	/// The next purchase is priced at the current count.
	/// </summary>
	private double GetCostForLevel(int level) {
		return System.Math.Floor(250 * System.Math.Pow(90, 1.0 * level));
	}

	/// <summary>
	/// Charges gold only after the cap check and the affordability check pass. It then marks the
	/// new slot purchased, opens the following slot for sale, and notifies listeners.
	/// </summary>
	public static void BuyAbility() {
		if(instance.curPurchasedAbilities >= instance.abilities.Length) {
			return;
		}

		double cost = LevelUpCost();
		
		if(GoldBank.CanAfford(cost)) {
			GoldBank.RemoveGold(cost);
			instance.curPurchasedAbilities++;
			
			instance.abilities[instance.curPurchasedAbilities - 1].Purchase();
			if(instance.curPurchasedAbilities < instance.abilities.Length) {
				instance.abilities[instance.curPurchasedAbilities].MakeAvailableForPurchase();
			}
			
			instance.onAbilityChanged.Invoke();
		}
	}

	public static int GetPurchasedAbilityTotal() {
		return instance.curPurchasedAbilities;
	}

	/// <summary>
	/// Takes 3600 s off every other unlocked ability's ready moment. The Cooldown slot itself is
	/// skipped, so its own recharge still runs.
	/// </summary>
	void OnCooldownActivated() {
		for(int i = 0; i < curPurchasedAbilities; i++) {
			if(i == (int)AbilityType.Cooldown) {
				continue;
			}
			else {
				var a = abilities[i];
				a.ReduceCooldown(3600);
			}
		}
	}

	/// <summary>
	/// Each shift adds one to the count for this timeline and to the lifetime stat.
	/// </summary>
	void OnDimensionShiftActivated() {
		curDimensionShifts++;
		statTotalDimensionShifts.value++;
		VirtualPS.DimensionShift();
	}

	/// <summary>
	/// Compounds the artifact multiplier once per shift. For example, 1.5 with three shifts gives
	/// 3.375, and zero shifts gives 1.
	/// </summary>
	public static double GetDimensionShiftMultiplier() {
		double multiplier = 1;
		for(int i = 0; i < instance.curDimensionShifts; i++) {
			multiplier *= Artifacts.GetDimensionShiftMultiplier();
		}
		return multiplier;
	}

	public static int GetDimensionShifts() {
		return instance.curDimensionShifts;
	}

	/// <summary>
	/// Returns every ability to locked and ready and clears the shift count. Recalculate then
	/// re-applies the current artifact bonuses, and the per-timeline damage record is reset.
	/// </summary>
	public static void DoTimeWarp() {
		instance.curPurchasedAbilities = 0;
		instance.curDimensionShifts = 0;
		for(int i = 0; i < instance.abilities.Length; i++) {
			instance.abilities[i].DoTimeWarp();
		}
		instance.Recalculate();

		Stats.Instance.GetStat("Timeline Max Max Damage").value = 0;
	}

	/// <summary>
	/// Cooldowns are saved as absolute wall-clock ticks, so time passing while the game is closed
	/// counts toward recharging. Active time is saved as whole seconds left, so it pauses while the
	/// game is closed. Both arrays cover all ten slots.
	/// </summary>
	public JSONObject ToJson() {
		JSONObject j = new JSONObject();
		j.AddField("curPurchasedAbilities", curPurchasedAbilities);
		j.AddField("curDimensionShifts", curDimensionShifts);

		JSONObject rechargedTimes = new JSONObject(JSONObject.Type.ARRAY);
		j.AddField("RechargeTimes", rechargedTimes);
		for(int i = 0; i < abilities.Length; i++) {
			rechargedTimes.Add(DateTime.Now.AddSeconds(abilities[i].GetSecondsUntilRecharged()).Ticks.ToString());
		}

		JSONObject deactivateTimes = new JSONObject(JSONObject.Type.ARRAY);
		j.AddField("ActiveTimes", deactivateTimes);
		for(int i = 0; i < abilities.Length; i++) {
			deactivateTimes.Add(abilities[i].GetRemainingActiveSeconds());
		}

		return j;
	}

	/// <summary>
	/// Unlocks the saved number of slots in order and offers the next one for sale. It then
	/// rebuilds each cooldown from the gap between the saved ticks and now, and a past moment makes
	/// that ability Ready.
	/// </summary>
	public void FromJson(JSONObject json) {
		curPurchasedAbilities = (int)(json["curPurchasedAbilities"].n);
		if(json.HasField("curDimensionShifts")) {
			curDimensionShifts = (int)(json["curDimensionShifts"].n);
		}

		for(int i = 0; i < curPurchasedAbilities && i < instance.abilities.Length; i++) {
			abilities[i].Purchase();
		}
		if(instance.curPurchasedAbilities < instance.abilities.Length) {
			abilities[curPurchasedAbilities].MakeAvailableForPurchase();
		}

		if(json.HasField("RechargeTimes")) {
			int i = 0;
			foreach(JSONObject recharge in json["RechargeTimes"]) {
				DateTime recharged = new DateTime(long.Parse(recharge.str));
				var ts = new TimeSpan(long.Parse(recharge.str) - DateTime.Now.Ticks);
				abilities[i].SetSecondsUntilRecharged((int)ts.TotalSeconds);
				i++;
			}
		}

		// Entries of zero are skipped by SetActiveTime, so only abilities saved mid-activation
		// resume as Active.
		if(json.HasField("ActiveTimes")) {
			int i = 0;
			foreach(JSONObject deactivate in json["ActiveTimes"]) {
				abilities[i].SetActiveTime(deactivate.n);
				i++;
			}
		}

		// Recalculate runs after the timers are restored, so the current recharge lengths can cap
		// the loaded cooldowns.
		Recalculate();
		onAbilityChanged.Invoke();
	}
}
