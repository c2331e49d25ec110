/*
 * Spawns the single enemy on screen and derives its HP and gold from the current map's config.
 * Init copies the map's scaling factors and caches enemy prefabs for earlier maps. PreLoadAllEnemy
 * resets the kill counter, recomputes boss and regular stats, and adds this map's prefabs.
 * CreateEnemy destroys the previous enemy, advances the counter and spawns a boss when the counter
 * reaches one past mNumEnemyBeforeBoss; otherwise it spawns a king, a Halloween or an ordinary
 * enemy. FightBoss, LeaveBoss, LeaveDungeon and CreateDungeonBoss switch the HUD and rebind the
 * leave button between boss and dungeon modes.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;

public class EnemyManager : SingletonMono<EnemyManager> {
    private int FBHP;
    private int BHP;
    private int RBHP;
    private int FEHP;
    private int FEHP2;
    private int FBG;
    private int BBG;
    private int RBG;
    private int FEG1;
    private int FEG2;
    /// <summary>
    /// Number of regular spawns before the boss. With 10, the counter shows 1/10 through 10/10, and
    /// the 11th CreateEnemy(true) spawns the boss.
    /// </summary>
    private int mNumEnemyBeforeBoss = 10;
    
    /// <summary>
    /// Prefabs keyed by the names in the map config ENEMY lists. CreateEnemy picks uniformly among
    /// the keys, so this must not be empty when the ordinary branch runs.
    /// </summary>
    private Dictionary<string, GameObject> mEnemiesDict = new Dictionary<string, GameObject>();
    /// <summary>
    /// Filled only while the Halloween event is on and left empty otherwise, which turns off the
    /// Halloween branch in CreateEnemy.
    /// </summary>
    private List<GameObject> mHalloweenEnemies = new List<GameObject>();
    private string[] mHalloweenEnemyPrefabNames = {
        "bat",
        "bi_do",
        "bu_nhin",
        "ma_cay",
    };
    private EnemyController mCurrentEnemy;

    private TapOrcUtility.TapOrcNumber mEnemyMaxHP;
    private TapOrcUtility.TapOrcNumber mBossMaxHP;
    private TapOrcUtility.TapOrcNumber mEnemyGoldReward;
    private TapOrcUtility.TapOrcNumber mBossGoldReward;

    public TapOrcUtility.TapOrcNumber EnemyGoldReward {
        get {
            return mEnemyGoldReward;
        }
    }

    /// <summary>
    /// Position in the current map's spawn cycle. PreLoadAllEnemy resets it, CreateEnemy(true)
    /// increments it, and FightBoss sets it to mNumEnemyBeforeBoss so the next spawn is the boss.
    /// </summary>
    private int mEnemyCounter;

    //Boss
    public GameObject mBossDieEfx;
    public GameObject mBossEfx;
    public GameObject mPanel;
   
    public EnemyController CurEnemy {
        get {
            return mCurrentEnemy;
        }
    }

    /// <summary>
    /// Copies the current map's record into the scaling fields and caches prefabs for maps 1 to
    /// Map-1; the current map's own list is added by PreLoadAllEnemy. Keys already cached are
    /// skipped, and names with no matching resource are left out.
    /// </summary>
    public void Init() {
        ConfigMapRecord configMap = ConfigManager.instance.configMap.GetConfigMap(Gameplay.instance.Map);
        FBHP = configMap.FACTOR_B_HP;
        BHP = configMap.BASE_B_HP;
        RBHP = configMap.RID_LV_B_HP;
        FEHP = configMap.FACTOR_E_HP;
        FEHP2 = configMap.FACTOR_E_HP_2;
        FBG = configMap.FACTOR_B_G;
        BBG = configMap.BASE_B_G;
        RBG = configMap.RID_LV_B_G;
        FEG1 = configMap.FACTOR_E_G_1;
        FEG2 = configMap.FACTOR_E_G_2;

        if (Gameplay.instance.Map > 0) {
            for (int i = 1; i < Gameplay.instance.Map; i++) {
                ConfigBGMapRecord oneConfigBGMap = ConfigManager.instance.configBGMap.GetOneConfigBGMap(i);
                if (oneConfigBGMap == null) {
                    continue;
                }
                // ENEMY is a comma-separated list of prefab names under Prefabs/Enemies, so "a,b"
                // yields two keys.
                var enemiesStr = oneConfigBGMap.ENEMY.Split(new char[] {
                    ','
                });

                foreach (var enemyKey in enemiesStr) {
                    if (!this.mEnemiesDict.ContainsKey(enemyKey)) {
                        var enemyPrefab = Resources.Load("Prefabs/Enemies/" + enemyKey) as GameObject;
                        if (!enemyPrefab) {
                            continue;
                        }
                        this.mEnemiesDict[enemyKey] = enemyPrefab;
                    }
                }
            }
        }

        this.SetEventHalloween();
    }

    /// <summary>
    /// Rebuilds the Halloween list from the fixed names on every call, so calling it again applies
    /// a change in event state. Names without a resource are skipped.
    /// </summary>
    public void SetEventHalloween() {
        if (OnlineServiceManager.instance.IsOnEventHalloween) {
            mHalloweenEnemies.Clear();
            foreach (var n in mHalloweenEnemyPrefabNames) {
                var enemyPrefab = Resources.Load("Prefabs/Enemies/Halloween/" + n) as GameObject;
                if (!enemyPrefab) {
                    continue;
                }
                mHalloweenEnemies.Add(enemyPrefab);
            }
        }
        else {
            mHalloweenEnemies.Clear();
        }
    }

    /// <summary>
    /// Puts the HUD back into counting mode before deriving this map's stats.
    /// </summary>
    public void PreLoadAllEnemy() {
        CanvasManager.instance.mEnemyCounterText.gameObject.SetActive(true);
        CanvasManager.instance.mLeaveBossBtn.gameObject.SetActive(false);
        CanvasManager.instance.mFightBossBtn.gameObject.SetActive(false);
        CanvasManager.instance.mBossTimerSlider.gameObject.SetActive(false);
        CanvasManager.instance.mBossTimerTxt.gameObject.SetActive(false);

        mEnemyCounter = 0;
        int map = Gameplay.instance.Map;

        // Boss HP is FBHP*map plus TapOrcPow(BHP, map, RBHP). Regular HP is boss HP divided by
        // FEHP plus FEHP2: with boss HP 1000, FEHP 10 and FEHP2 5, that is 1000/10+5 = 105.
        mBossMaxHP = FBHP * map + TapOrcUtility.TapOrcNumber.TapOrcPow(BHP, map, RBHP);
        mEnemyMaxHP = mBossMaxHP / FEHP + FEHP2;

        mBossGoldReward = FBG * map + TapOrcUtility.TapOrcNumber.TapOrcPow(BBG, map, RBG);
        // Gold per regular kill is boss gold divided by FEG1*map plus FEG2, clamped to at least 1.
        // For example, boss gold 600 with FEG1 3 at map 20 gives 600/60 = 10, plus FEG2.
        mEnemyGoldReward = mBossGoldReward / (FEG1 * map) + FEG2;
        if (mEnemyGoldReward < 1) {
            mEnemyGoldReward = 1;
        }

        {
            // Adds this map's enemies to the cache. If the map has no BG record, the method
            // returns here.
            ConfigBGMapRecord oneConfigBGMap = ConfigManager.instance.configBGMap.GetOneConfigBGMap(map);
            if (oneConfigBGMap == null) {
                return;
            }
            var enemiesStr = oneConfigBGMap.ENEMY.Split(new char[] { ',' });
            foreach (var enemyKey in enemiesStr) {
                if (!this.mEnemiesDict.ContainsKey(enemyKey)) {
                    var enemyPrefab = Resources.Load("Prefabs/Enemies/" + enemyKey) as GameObject;
                    if (!enemyPrefab) {
                        continue;
                    }
                    this.mEnemiesDict[enemyKey] = enemyPrefab;
                }
            }
        }

        ConfigMapRecord configMap = ConfigManager.instance.configMap.GetConfigMap(Gameplay.instance.Map);
        BBG = configMap.BASE_B_G;
    }

    /// <summary>
    /// Replaces the current enemy. Passing false respawns without advancing the cycle, as
    /// LeaveDungeon does.
    /// </summary>
    public void CreateEnemy(bool incrEnemyCount) {
        if (mCurrentEnemy) {
            GameObject.Destroy(mCurrentEnemy.gameObject);
        }

        if (incrEnemyCount) {
            ++mEnemyCounter;
        }

        // True only on the exact step after the last regular spawn. With 10, counter 11 is the
        // boss; any other value, including 12 after LeaveBoss, gives a regular enemy.
        bool isBoss = mEnemyCounter == mNumEnemyBeforeBoss + 1;
        if (isBoss) {
            //Play boss effect
            GameObject obj = Instantiate(mBossEfx);
            obj.transform.SetParent(mPanel.transform, false);
        }

        GameObject enemyPrefab = null;
        // One roll decides both kings from map 20 on, and the coin check runs first. With no
        // bonuses, a rand of 0.05 or less gives the coin king and a rand in (0.05, 0.06] gives the
        // diamond king. A gold bonus of 5 moves these to 0.10 and (0.10, 0.11].
        float rand = UnityEngine.Random.Range(0f, 1f);
        bool isCoinKing = !isBoss && Gameplay.instance.Map >= 20 && rand <= 0.05f + GameParameter.instance.mIncrGoldKingChange / 100f;
        bool isDiamondKing = !isBoss && Gameplay.instance.Map >= 20 && rand <= 0.05f + GameParameter.instance.mIncrGoldKingChange / 100f + 0.01f + GameParameter.instance.mIncrDiamondKingChange / 100f;
        if (isCoinKing) {
            enemyPrefab = Resources.Load("Prefabs/Enemies/coin_king") as GameObject;
        } else if (isDiamondKing) {
            enemyPrefab = Resources.Load("Prefabs/Enemies/diamon_king") as GameObject;
        }
        else if (!isBoss && OnlineServiceManager.instance.IsOnEventHalloween && mHalloweenEnemies.Count > 0 && UnityEngine.Random.Range(0f, 1f) < 0.6f) {
            enemyPrefab = mHalloweenEnemies[UnityEngine.Random.Range(0, mHalloweenEnemies.Count)];
        }
        else {
            // The keys are copied to a list so one can be indexed at random; the int Random.Range
            // excludes its upper bound.
            List<string> enemyKeys = new List<string>(mEnemiesDict.Keys);
            enemyPrefab = mEnemiesDict[enemyKeys[UnityEngine.Random.Range(0, enemyKeys.Count)]];
        }
        var go = Instantiate(enemyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.SetParent(this.gameObject.transform, false);

        // The prefab must carry an EnemyController, or the assignments below throw.
        mCurrentEnemy = go.GetComponent<EnemyController>();

        mCurrentEnemy.IsBoss = isBoss;
        if (isBoss) {
            mCurrentEnemy.BaseMaxHP = mBossMaxHP;
            mCurrentEnemy.BaseGoldReward = mBossGoldReward;
        }
        else {
            mCurrentEnemy.BaseMaxHP = mEnemyMaxHP;
            mCurrentEnemy.BaseGoldReward = mEnemyGoldReward;
        }
        mCurrentEnemy.Init();
        CanvasManager.instance.mEnemyName.text = mCurrentEnemy.mEnemyName;

        if (!isBoss) {
            // Shows a count such as "3/10". Range(1, 6) picks MonsterNoise1 to MonsterNoise5.
            CanvasManager.instance.mEnemyCounterText.text = mEnemyCounter.ToString() + '/' + mNumEnemyBeforeBoss.ToString();
            TOSoundManager.instance.PlaySFX("MonsterNoise" + UnityEngine.Random.Range(1, 6).ToString());
        } else {
            // Boss mode hides the counter and fight button and shows the leave button and timer.
            CanvasManager.instance.mEnemyCounterText.gameObject.SetActive(false);
            CanvasManager.instance.mFightBossBtn.gameObject.SetActive(false);
            CanvasManager.instance.mLeaveBossBtn.gameObject.SetActive(true);
            CanvasManager.instance.mBossTimerSlider.gameObject.SetActive(true);
            CanvasManager.instance.mBossTimerTxt.gameObject.SetActive(true);
            
            TOSoundManager.instance.PlaySFX("BossSpawned");
        }
    }

    /// <summary>
    /// Sets the counter just below the boss value so the increment in CreateEnemy lands on it,
    /// however many regular kills were made.
    /// </summary>
    public void FightBoss() {
        mEnemyCounter = mNumEnemyBeforeBoss;
        CreateEnemy(true);
    }

    /// <summary>
    /// Restores the fight-boss button and hides the timer. CreateEnemy(true) pushes the counter
    /// past the boss value, so a regular enemy spawns.
    /// </summary>
    public void LeaveBoss() {
        CanvasManager.instance.mLeaveBossBtn.gameObject.SetActive(false);
        CanvasManager.instance.mFightBossBtn.gameObject.SetActive(true);
        CanvasManager.instance.mBossTimerSlider.gameObject.SetActive(false);
        CanvasManager.instance.mBossTimerTxt.gameObject.SetActive(false);

        CreateEnemy(true);
    }

    /// <summary>
    /// Returns from the dungeon boss to the map. If the counter had not reached the boss step, the
    /// counting HUD comes back; otherwise the fight-boss button is shown. The respawn does not
    /// advance the counter.
    /// </summary>
    public void LeaveDungeon() {
        if (mEnemyCounter < mNumEnemyBeforeBoss + 1) {
            CanvasManager.instance.mEnemyCounterText.gameObject.SetActive(true);
            CanvasManager.instance.mFightBossBtn.gameObject.SetActive(false);
            CanvasManager.instance.mLeaveBossBtn.gameObject.SetActive(false);
            CanvasManager.instance.mBossTimerSlider.gameObject.SetActive(false);
            CanvasManager.instance.mBossTimerTxt.gameObject.SetActive(false);
        } else {
            CanvasManager.instance.mLeaveBossBtn.gameObject.SetActive(false);
            CanvasManager.instance.mFightBossBtn.gameObject.SetActive(true);
            CanvasManager.instance.mBossTimerSlider.gameObject.SetActive(false);
            CanvasManager.instance.mBossTimerTxt.gameObject.SetActive(false);
        }
        
        CreateEnemy(false);

        // Clears the dungeon handler before binding LeaveBoss, so a click triggers only one of
        // them.
        CanvasManager.instance.mLeaveBossBtn.onClick.RemoveAllListeners();
        CanvasManager.instance.mLeaveBossBtn.onClick.AddListener(() => LeaveBoss());

        MapManager.instance.LeaveDungeon();
        CanvasManager.instance.mDungeonBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Empties the prefab cache. Init and PreLoadAllEnemy must refill it before CreateEnemy picks
    /// an ordinary enemy.
    /// </summary>
    public void Prestige() {
        mEnemiesDict = new Dictionary<string, GameObject>();
    }

    /// <summary>
    /// Spawns the fixed Smauge prefab as a dungeon boss with no gold reward and with HP stored on
    /// DungeonManager.
    /// </summary>
    public void CreateDungeonBoss() {
        if (mCurrentEnemy) {
            GameObject.Destroy(mCurrentEnemy.gameObject);
        }

        GameObject enemyPrefab = Resources.Load("Prefabs/Enemies/Smauge") as GameObject;

        var go = Instantiate(enemyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.SetParent(this.gameObject.transform, false);

        mCurrentEnemy = go.GetComponent<EnemyController>();
       
        mCurrentEnemy.IsBoss = true;
        mCurrentEnemy.IsDungeonBoss = true;
        // HP is computed only while DungeonManager's stored value is zero, so a stored value
        // carries over between visits. It uses the boss formula with the map offset by baseMap, so
        // map 10 is computed as 13.
        if (DungeonManager.instance.mDungeonBossHP == 0) {
            int baseMap = 3;
            if (Gameplay.instance.Map > 20) {
                baseMap = 3;
            }
            if (Gameplay.instance.Map > 50) {
                baseMap = 3;
            }

            int map = Gameplay.instance.Map;
            DungeonManager.instance.mDungeonBossHP = FBHP * (map + baseMap) + TapOrcUtility.TapOrcNumber.TapOrcPow(BHP, map + baseMap, RBHP);
        }

        mCurrentEnemy.BaseMaxHP = DungeonManager.instance.mDungeonBossHP;
        mCurrentEnemy.BaseGoldReward = 0;
        mCurrentEnemy.Init();
        CanvasManager.instance.mEnemyName.text = mCurrentEnemy.mEnemyName;

        CanvasManager.instance.mEnemyCounterText.gameObject.SetActive(false);
        CanvasManager.instance.mLeaveBossBtn.gameObject.SetActive(true);
        CanvasManager.instance.mBossTimerSlider.gameObject.SetActive(true);
        CanvasManager.instance.mBossTimerTxt.gameObject.SetActive(true);

        // The leave button calls LeaveDungeon until LeaveDungeon rebinds it to LeaveBoss.
        CanvasManager.instance.mLeaveBossBtn.onClick.RemoveAllListeners();
        CanvasManager.instance.mLeaveBossBtn.onClick.AddListener(() => LeaveDungeon());
    }
}
