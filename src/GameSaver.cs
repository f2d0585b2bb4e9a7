/*
 * Saves the survival game's state to PlayerPrefs and restores it. SaveAll writes the player's
 * position, rotation and stats, XP, day and time of day, weapons, placed bots, skills, mission
 * progress, item counts, map point states and hot-panel contents. LoadAll reads the same keys back
 * into the controllers cached in Start, so both must run after Start. The fog-of-war mask is kept
 * as a texture file next to PlayerPrefs. Update autosaves every saveEvery seconds while isSaving
 * is set. DeleteAll wipes the save and then runs a replay callback after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GameSaver : MonoBehaviour {


	/// <summary>
	/// Cached in Start; LoadAll and SaveAll dereference these without checks, so calling either
	/// before Start has run fails.
	/// </summary>
	GameController gm;
	PlayerData pd;
	WeaponController weaponController;
	ClothController clothController;
	SkillController skillController;
	
	public bool isSaving;
	/// <summary>
	/// Seconds of scaled game time between autosaves; the default of 180 means one save every three
	/// minutes.
	/// </summary>
	public float saveEvery = 180f;
	float timer;
	
	/// <summary>
	/// SaveAll writes these bots by list index, and LoadAll replaces the list with freshly
	/// instantiated bots.
	/// </summary>
	public List<BotController> botList = new List<BotController>();
	
	UnityAction replayAction;
	/// <summary>
	/// -1 means idle. DeleteAll sets it to 0, and Update then counts it up in unscaled seconds
	/// until the replay fires.
	/// </summary>
	float timeBeforeReplay = -1; 
	
	public StatBar savingBar;

	public void LoadAll(){
		print("LOAD ALL");
		pd.playerXP = PlayerPrefs.GetInt("playerXP", 0);
		pd.playerLVL = PlayerPrefs.GetInt("playerLVL", 1);
		// Ends the timed analytics events for levels 1 through 19, then begins the one for the
		// loaded level, so only the current level's event stays open.
		int level = 1;
		while (level < 20) {
			Analytics.Flurry.Instance.EndLogEvent("Timed-Event Level " + level);
			level++;
		}
		Analytics.Flurry.Instance.BeginLogEvent("Timed-Event Level " + pd.playerLVL);

		// The cast truncates before the multiply by 15. Level 4: 4*sqrt(4)=8, giving 120 XP. Level
		// 3: 3*1.732=5.196, truncated to 5, giving 75 XP.
		pd.playerXPtogetLVL = (int)(pd.playerLVL * Mathf.Sqrt(pd.playerLVL))*15;
		pd.playerXPtogetLVLprev = (int)((pd.playerLVL-1) * Mathf.Sqrt(pd.playerLVL-1))*15;
		pd.PlayerXPAdd(0);
		
		pd.scores = PlayerPrefs.GetInt("scores", 0);
		
		// With no saved time, the offset set on the scene's DayNightSurvival object is used as the
		// starting time.
		float time = PlayerPrefs.HasKey("daytime")
			? PlayerPrefs.GetFloat("daytime")
			: GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().offsetDayInGrad;
		GameController.Instance.daynight.currentDay = PlayerPrefs.HasKey("Day") ? PlayerPrefs.GetInt("Day") : 1;
		GameController.Instance.daynight.stime = time;
		GameController.Instance.daynight.UpdateTime();
		InventoryBackpack.Instance.maxSize = PlayerPrefs.GetInt("InventoryMaxSize", InventoryBackpack.Instance.maxSize);
		
		// Every enum value is restored, including items that were never saved; those get a count
		// of 0.
		foreach (ItemType it in System.Enum.GetValues(typeof(ItemType))){
			LoadItem(it, true);
		}

		for(int i2 = 0; i2 < weaponController.weapons.Length; i2++)
		{
			// A missing key means full durability. Keys are array indices, so the weapon order
			// must match between saving and loading.
			weaponController.weapons[i2].durability = PlayerPrefs.GetFloat("WeaponDurability" + i2, weaponController.weapons[i2].durabilityMax);
			weaponController.weapons[i2].isEnchanted = PlayerPrefs.GetInt("WeaponEnchanted" + i2, 0)==1;
		}
		
		int bCount = PlayerPrefs.GetInt("BotCount", 0);

		botList = new List<BotController>();

		for (int i = 0; i < bCount; i++){
			ItemType type = (ItemType)PlayerPrefs.GetInt("Bot" + i + "t", 0);
			// The position is stored as "x/y/z" whole numbers. Int32.Parse throws if any part is
			// not an integer, and a missing key yields the origin.
			string[] pos = PlayerPrefs.GetString("Bot" + i, "0/0/0").Split('/');
			Vector3 vec = new Vector3(System.Int32.Parse(pos[0]), System.Int32.Parse(pos[1]), System.Int32.Parse(pos[2]));
			GameObject bot = Instantiate(ItemsSetup.Instance.GetStats(type).prefab, vec, Quaternion.identity);
			// Rotation is not saved, so each loaded bot gets a random yaw from 0 to 358 degrees.
			bot.transform.localRotation = Quaternion.Euler(0, Random.Range(0, 359), 0);
			bot.GetComponent<BotController>().botType = type;
			
			// Brick types pick a material by their offset from Brick: Brick itself uses mats[0],
			// the next type mats[1], and so on. mats must therefore cover the whole
			// Brick..Brick_free range.
			if (type >= ItemType.Brick && type <= ItemType.Brick_free){
				RandomMaterial rm = bot.GetComponentInChildren<RandomMaterial>();
				rm.target.material = rm.mats[type - ItemType.Brick];
			}
			botList.Add(bot.GetComponent<BotController>());
		}
		
		foreach (SkillController.Skill s in skillController.skills){
			s.level = PlayerPrefs.GetInt("skill" + s.skillType + "Level", 0);
			s.steps = PlayerPrefs.GetInt("skill"+ s.skillType+"Step", 0);			
		} 
		skillController.availibleSkills = PlayerPrefs.GetInt("AvailibleSkills", 0);
		
		skillController.healthCounter = PlayerPrefs.GetFloat("skillHealthCounter", 0);
		skillController.energyCounter = PlayerPrefs.GetFloat("skillEnergyCounter", 0);
		skillController.starveCounter = PlayerPrefs.GetFloat("skillStarveCounter", 0);
			
		MissionController missionController = GameController.Instance.missionController;
		
		// No default is given, so a missing key loads mission 0.
		missionController.currentMission = PlayerPrefs.GetInt("CurrentMission");
		
		for (int i = 0; i < missionController.missions.Count; i++)
		{
			MissionController.Mission mission = missionController.missions[i];
			for (int j=0; j<mission.subMissions.Count; j++)
			{
				// doneSubmissions is incremented, not reset, for each sub-mission whose loaded
				// doneChecks equals needChecks.
				mission.subMissions[j].doneChecks = PlayerPrefs.GetInt("Mission" + i + "_sm" + j);
				if (mission.subMissions[j].doneChecks == mission.subMissions[j].needChecks){
					mission.doneSubmissions++;
				}
			}
		}

		// lastHealth is taken before the saved health is applied further down, so it holds the
		// pre-load value.
		pd.lastHealth = pd.healthCurrent;

		pd.maxEnergyCurrent = PlayerPrefs.GetInt("MaxEnergy", 100);
		pd.energyCurrent = PlayerPrefs.GetInt("Energy", 100);
		pd.fulnessCurrent = PlayerPrefs.GetInt("Fullnes", 100);
		pd.warm2Current = PlayerPrefs.GetInt("Warm2", 0);

		// The position is applied only if all six keys exist. Stored values are truncated
		// integers, and y is raised by 0.3 here plus 1 below. A saved y of 5.8 is stored as 5 and
		// restored as 6.3.
		if(PlayerPrefs.HasKey("PPX") && PlayerPrefs.HasKey("PPY") && PlayerPrefs.HasKey("PPZ") && PlayerPrefs.HasKey("PRX") && PlayerPrefs.HasKey("PRY") && PlayerPrefs.HasKey("PRZ")){
			Vector3 pos = new Vector3(PlayerPrefs.GetInt("PPX"), PlayerPrefs.GetInt("PPY") + 0.3f, PlayerPrefs.GetInt("PPZ"));
			Vector3 rot = new Vector3(PlayerPrefs.GetInt("PRX"), PlayerPrefs.GetInt("PRY"), PlayerPrefs.GetInt("PRZ"));
			GameObject.Find("FPSController").transform.position = pos + new Vector3(0, 1, 0);
			GameObject.Find("FPSController").transform.rotation = Quaternion.Euler(rot);
		}

		// Each slot's enum name is its key. The stored item name is converted back to an ItemType
		// through ItemsSetup before being worn.
		foreach (Slot s in System.Enum.GetValues(typeof(Slot)))
		{
			if(PlayerPrefs.HasKey(s.ToString()))
			{
				gm.LoadWear(ItemsSetup.Instance.GetType(PlayerPrefs.GetString(s.ToString())));
			}
		}
		
		
		// Health is stored as a whole percentage of max. A saved 30 with healthMax 150 restores
		// 0.30*150 = 45.
		float phealth = PlayerPrefs.GetInt("Health", 100)*0.01f;
		phealth *= pd.healthMax;
		pd.healthCurrent = phealth;
		
		InventoryBackpack.Instance.maxSize = PlayerPrefs.GetInt("InventoryMaxSize",120);
		
		GameController.Instance.fog.LoadMask(GameController.Instance.LoadTextureFromFile("fogOfWar"));
		
		FlyingStarPoint[] fsps = FindObjectsOfType<FlyingStarPoint>();
		foreach(FlyingStarPoint fsp in fsps)
		{
			// The default is the point's current type, so a star point with no saved key stays
			// unchanged.
			fsp.mapaPoint.ChangeTo((MapPointHolder.MapPointType)PlayerPrefs.GetInt("StarPoint" + fsp.ident,(int)fsp.mapaPoint.type));
			fsp.UpdateState();
		}
		
		// Ensures the three starting tools exist, then pins them to the hot panel. The dictionary
		// lookups rely on each tool being in the backpack by then.
		if(!InventoryBackpack.Instance.HaveItem(ItemType.Axe))
		{
			GameController.Instance.LootTheItem(ItemType.Axe, 1, true);
		}
		if(!InventoryBackpack.Instance.HaveItem(ItemType.PickAxe))
		{
			GameController.Instance.LootTheItem(ItemType.PickAxe, 1, true);
		}

		if(!InventoryBackpack.Instance.HaveItem(ItemType.Knife))
		{
			GameController.Instance.LootTheItem(ItemType.Knife, 1, true);
		}
		InventoryHotPanel.Instance.AddItem(InventoryBackpack.Instance.itemsDictionary[ItemType.Axe]);
		InventoryHotPanel.Instance.AddItem(InventoryBackpack.Instance.itemsDictionary[ItemType.PickAxe]);
		InventoryHotPanel.Instance.AddItem(InventoryBackpack.Instance.itemsDictionary[ItemType.Knife]);
	}

	/// <summary>
	/// Both a missing key and a stored 0 pass a count of 0 to LootTheItem, together with the hidden
	/// flag.
	/// </summary>
	void LoadItem(ItemType it, bool hidden){
		int count = PlayerPrefs.HasKey("item" + (int)it)
			? PlayerPrefs.GetInt("item" + (int)it, 0)
			: 0;
		gm.LootTheItem(it, count, hidden);
	}

	public void SaveAll(){
		print("SAVE ALL");
		Vector3 playerPos = GameObject.Find("FPSController").transform.position;
		Vector3 playerRot = GameObject.Find("FPSController").transform.rotation.eulerAngles;

		// The (int) cast truncates toward zero, so 12.9 is saved as 12 and -2.7 as -2.
		PlayerPrefs.SetInt("PPX", (int)playerPos.x);
		PlayerPrefs.SetInt("PPY", (int)playerPos.y);
		PlayerPrefs.SetInt("PPZ", (int)playerPos.z);

		PlayerPrefs.SetInt("PRX", (int)playerRot.x);
		PlayerPrefs.SetInt("PRY", (int)playerRot.y);
		PlayerPrefs.SetInt("PRZ", (int)playerRot.z);

		PlayerPrefs.SetInt("Day", gm.daynight.currentDay);

		PlayerPrefs.SetInt("scores", pd.scores);

		PlayerPrefs.SetInt("playerXP", pd.playerXP);
		PlayerPrefs.SetInt("playerLVL", pd.playerLVL);
		
		// Reads stime from the scene object found by name rather than through gm.daynight.
		PlayerPrefs.SetFloat("daytime", GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().stime);

		// Stored as a whole percentage. Health 45 of 150 gives 4500/150 = 30.
		float phealth = pd.healthCurrent*100;
		phealth /= pd.healthMax;
		PlayerPrefs.SetInt("Health", (int)phealth);
		PlayerPrefs.SetInt("Energy",(int)pd.energyCurrent);
		PlayerPrefs.SetInt("MaxEnergy", (int)pd.maxEnergyCurrent);
		PlayerPrefs.SetInt("Fullnes", (int)pd.fulnessCurrent);
		PlayerPrefs.SetInt("Warm2", (int)pd.warm2Current);
		PlayerPrefs.SetInt("InventoryMaxSize", InventoryBackpack.Instance.maxSize);

		for(int i = 0; i < weaponController.weapons.Length; i++)
		{
			PlayerPrefs.SetFloat("WeaponDurability" + i, weaponController.weapons[i].durability);
			PlayerPrefs.SetInt("WeaponEnchanted" + i, weaponController.weapons[i].isEnchanted?1:0);
		}
		
		// The count is written first so LoadAll knows how many "Bot" + index keys to read.
		PlayerPrefs.SetInt("BotCount", botList.Count);
		for(int i = 0; i < botList.Count; i++){
			Transform bt = botList[i].transform;
			string pos = (int)bt.position.x + "/" + (int)bt.position.y + "/" + (int)bt.position.z;
			PlayerPrefs.SetInt("Bot" + i + "t", (int) botList[i].botType);
			PlayerPrefs.SetString("Bot" + i, pos);
		}

		foreach (SkillController.Skill s in skillController.skills){
			PlayerPrefs.SetInt("skill" + s.skillType + "Level", s.level);
			PlayerPrefs.SetInt("skill"+ s.skillType+"Step", s.steps);	
		}

		PlayerPrefs.SetInt("AvailibleSkills", SkillController.Instance.availibleSkills);

		PlayerPrefs.SetFloat("skillHealthCounter", skillController.healthCounter);
		PlayerPrefs.SetFloat("skillEnergyCounter", skillController.energyCounter);
		PlayerPrefs.SetFloat("skillStarveCounter", skillController.starveCounter);
		
		MissionController missionController = GameController.Instance.missionController;
		
		PlayerPrefs.SetInt("CurrentMission", missionController.currentMission);

		for (int i = 0; i < missionController.missions.Count; i++){
			MissionController.Mission mission = missionController.missions[i];
			for (int j=0; j<mission.subMissions.Count; j++){
				PlayerPrefs.SetInt("Mission" + i + "_sm" + j, mission.subMissions[j].doneChecks);
			}
		}
		
		foreach (ItemType it in System.Enum.GetValues(typeof(ItemType)
		)){
			SaveItem(it);
		}

		GameController.Instance.SaveTextureToFile(gm.fog.mask, "fogOfWar");
		
		FlyingStarPoint[] fsps = FindObjectsOfType<FlyingStarPoint>();
		foreach(FlyingStarPoint fsp in fsps)
		{
			PlayerPrefs.SetInt("StarPoint" + fsp.ident, (int)fsp.mapaPoint.type);
		}
		InventoryHotPanel bag = InventoryHotPanel.Instance;
		int f = 0;
		// Hot-panel items are written in dictionary enumeration order under a running index, and
		// the total is stored after the loop.
		foreach (KeyValuePair<ItemType, InventoryItemParent> item in bag.itemsDictionary) {
			PlayerPrefs.SetInt("FastAccess"+f, (int)item.Key);
			f++;
		}

		PlayerPrefs.SetInt("FastAccessCount", f);

	}

	/// <summary>
	/// A missing item or a non-positive count is written as 0.
	/// </summary>
	void SaveItem(ItemType it){
		int saveC;
		if (!InventoryBackpack.Instance.HaveItem(it) || InventoryBackpack.Instance.GetItemCount(it) <= 0) saveC = 0;
		else saveC = InventoryBackpack.Instance.GetItemCount(it);
		PlayerPrefs.SetInt("item" + (int)it, saveC);
	}
	
	/// <summary>
	/// The action is stored without a check, and Update invokes it 0.7 s later. A null action
	/// throws at that point.
	/// </summary>
	public void DeleteAll(UnityAction action){
		replayAction = action;
		PlayerPrefs.DeleteAll();
		PlayerPrefs.DeleteKey("PPX");
		PlayerPrefs.DeleteKey("PPY");
		PlayerPrefs.DeleteKey("PPZ");
		PlayerPrefs.DeleteKey("PRX");
		PlayerPrefs.DeleteKey("PRY");
		PlayerPrefs.DeleteKey("PRZ");
		PlayerPrefs.DeleteKey("L1PX");
		PlayerPrefs.DeleteKey("L1PY");
		PlayerPrefs.DeleteKey("L1PZ");
		PlayerPrefs.DeleteKey("L1RX");
		PlayerPrefs.DeleteKey("L1RY");
		PlayerPrefs.DeleteKey("L1RZ");
		PlayerPrefs.DeleteKey("L2PX");
		PlayerPrefs.DeleteKey("L2PY");
		PlayerPrefs.DeleteKey("L2PZ");
		PlayerPrefs.DeleteKey("L2RX");
		PlayerPrefs.DeleteKey("L2RY");
		PlayerPrefs.DeleteKey("L2RZ");
		PlayerPrefs.DeleteKey("L3PX");
		PlayerPrefs.DeleteKey("L3PY");
		PlayerPrefs.DeleteKey("L3PZ");
		PlayerPrefs.DeleteKey("L3RX");
		PlayerPrefs.DeleteKey("L3RY");
		PlayerPrefs.DeleteKey("L3RZ");
		PlayerPrefs.DeleteKey("L4PX");
		PlayerPrefs.DeleteKey("L4PY");
		PlayerPrefs.DeleteKey("L4PZ");
		PlayerPrefs.DeleteKey("L4RX");
		PlayerPrefs.DeleteKey("L4RY");
		PlayerPrefs.DeleteKey("L4RZ");
		PlayerPrefs.DeleteKey("L5PX");
		PlayerPrefs.DeleteKey("L5PY");
		PlayerPrefs.DeleteKey("L5PZ");
		PlayerPrefs.DeleteKey("L5RX");
		PlayerPrefs.DeleteKey("L5RY");
		PlayerPrefs.DeleteKey("L5RZ");
		PlayerPrefs.DeleteKey("Day");
		PlayerPrefs.DeleteKey("scores");
		PlayerPrefs.DeleteKey("playerXP");
		PlayerPrefs.DeleteKey("playerLVL");
		PlayerPrefs.DeleteKey("Health");
		PlayerPrefs.DeleteKey("Energy");
		PlayerPrefs.DeleteKey("MaxEnergy");
		PlayerPrefs.DeleteKey("Fullnes");
		PlayerPrefs.DeleteKey("Warm");
		PlayerPrefs.DeleteKey("tutor");

		// Replaces the in-memory fog mask with a new one and deletes the saved fog texture file.
		GameController.Instance.fog.CreateNewMask();
		GameController.Instance.DeleteFileAt("fogOfWar");
		
		foreach (ItemType it in System.Enum.GetValues(typeof(ItemType)))
		{
			ClearItem(it);
		}
		
		foreach (SkillController.Skill s in skillController.skills){
			PlayerPrefs.DeleteKey("skill" + s.skillType + "Level");
			PlayerPrefs.DeleteKey("skill"+ s.skillType+"Step");	
		}

		// After the wipe, "t" is the only key set to a value here.
		PlayerPrefs.SetInt("t", 1);

		// Arms the replay countdown handled in Update.
		timeBeforeReplay = 0;
	}
	
	void ClearItem(ItemType it){
		PlayerPrefs.DeleteKey("item" + (int)it);
	}
	
	void Start () {
		gm = GameController.Instance;
		pd = gm.playerData;
		weaponController = gm.weaponController;
		clothController = gm.clothController;
		skillController = SkillController.Instance;
	}
	
	void Update(){
		if(isSaving){
			timer += Time.deltaTime;
			if(timer >= saveEvery){
				timer = 0;
				Debug.LogWarning("AutoSaving...");
				SaveAll();
				// Placed builds are saved through BuildSaver together with each autosave.
				BuildSaver.Instance.SaveAllBuilds();

				StartCoroutine(SavingBar());
			}
		}
		if(timeBeforeReplay >=0){
			// Unscaled time keeps this countdown moving even when timeScale is 0. After 0.7 s it
			// invokes the callback, restores timeScale to 1 and disarms itself.
			timeBeforeReplay += Time.unscaledDeltaTime;
			if(timeBeforeReplay > 0.7f){
				replayAction.Invoke();
				Time.timeScale = 1;
				timeBeforeReplay = -1;
			}
			
		}
	}
	
	/// <summary>
	/// Fills the bar in 50 steps, waiting 1/50 = 0.02 s between them, so the bar shows for about
	/// one second and hides again.
	/// </summary>
	IEnumerator SavingBar(){
		float time = 1f;
		int count = 50;
		savingBar.gameObject.SetActive(true);
		savingBar.SetMax(count);
		savingBar.SetMin(0);
		for (int i = 0; i < count; i++)
		{
			savingBar.SetCurrent(i);
			yield return new WaitForSeconds(time/count);
		}
		savingBar.gameObject.SetActive(false);
		
	}


}
