/*
 * Spawns fairies on a timer and turns treasure pickups into rewards. Init picks the fairy prefab,
 * reads the fairy gold factors from the map config, loads "Fairy_Path" and mirrors it on x for the
 * bonus fairy, and restores the double-fairy deadline. From map 10 after the tutorial, Update
 * spawns a fairy every 40 seconds, plus a mirrored one while the deadline is in the future, and it
 * hides the status banner when its timer runs out. GetRandomReward gives one random reward per
 * spawn cycle and plain gold after that.
 */
using UnityEngine;
using GFramework;
using System;

public class FairyManager : SingletonMono<FairyManager> {
    private GameObject mFairyPrefab;
    /// <summary>
    /// Defaults that Init overwrites from the map config.
    /// </summary>
    private int BASE_F = 378;
    private int RID_LV_F = 15;
    private int FACTOR_F_G = 11; 

    private Vector3[] mFairyPath;
    private Vector3[] mBonusFairyPath;

    private FairyController mFairy;
    private FairyController mBonusFairy;
    private FairyController mFairyFromPet;

    private float mFairyTimer;
    private float mFairyStatusTimer;
    
    private bool mHasGetRandomReward;

    /// <summary>
    /// Bonus fairies spawn while this is later than now. Init parses it from the save data, or uses
    /// the current time when nothing is saved.
    /// </summary>
    public DateTime mDoubleFairyTime;

    public void ReloadPrefabFairy(bool isHalloweenEvent) {
        if (isHalloweenEvent) {
            mFairyPrefab = Resources.Load<GameObject>("Prefabs/Fairy/Halloween/witch");
        }
        else {
            mFairyPrefab = Resources.Load<GameObject>("Prefabs/Fairy/fairy");
        }
    }

    public void Init() {
        if (OnlineServiceManager.instance.IsOnEventHalloween) {
            mFairyPrefab = Resources.Load<GameObject>("Prefabs/Fairy/Halloween/witch");
        }
        else {
            mFairyPrefab = Resources.Load<GameObject>("Prefabs/Fairy/fairy");
        }

        ConfigMapRecord configMap = ConfigManager.instance.configMap.GetConfigMap(Gameplay.instance.Map);
        BASE_F = configMap.BASE_F;
        RID_LV_F = configMap.RID_LV_F;
        FACTOR_F_G = configMap.FACTOR_F_G;

        mFairyPath = iTweenPath.GetPath("Fairy_Path");

        // The mirror image of the main path across x=0, so the bonus fairy crosses the other way;
        // it is also turned 180 degrees on y when spawned.
        mBonusFairyPath = new Vector3[mFairyPath.Length];
        for (int i = 0; i < mFairyPath.Length; i++) {
            mBonusFairyPath[i] = new Vector3(-mFairyPath[i].x, mFairyPath[i].y, mFairyPath[i].z);
        }

        if (SaveGameManager.instance.mSGDoubleFairyTime == string.Empty) {
            mDoubleFairyTime = DateTime.Now;
        } else {
            mDoubleFairyTime = DateTime.Parse(SaveGameManager.instance.mSGDoubleFairyTime);
        }
    }

    private Vector3 mTreasurePos;

    void Update() {
        if (Gameplay.instance.Map >= 10 && SaveGameManager.instance.mSGDoneTutorial) {
            mFairyTimer += Time.deltaTime;
            // A new fairy spawns only once mFairy compares equal to null, which Unity reports
            // after the fairy destroys itself. The reward flag is reset for the new cycle.
            if (mFairyTimer >= 40f && mFairy == null) {
                mHasGetRandomReward = false;
                mFairyTimer = 0;

                mFairy = Instantiate(mFairyPrefab).GetComponent<FairyController>();
                mFairy.StartFairy(mFairyPath);

                if (mDoubleFairyTime.CompareTo(DateTime.Now) > 0) {
                    mBonusFairy = Instantiate(mFairyPrefab).GetComponent<FairyController>();
                    mBonusFairy.transform.Rotate(0, 180, 0);
                    mBonusFairy.StartFairy(mBonusFairyPath);
                }
            }
        }

        if (CanvasManager.instance.mFairyStatusImage.gameObject.activeSelf) {
            mFairyStatusTimer -= Time.deltaTime;
            if (mFairyStatusTimer <= 0) {
                DisableFairyStatus();
            }
        }
    }

    /// <summary>
    /// Uses the same formula as AddGold but returns it as text. Base gold is multiplied by (100 +
    /// fairy bonuses)/100 and then by addGold, so base 1000 with bonuses of 50 and addGold 2 gives
    /// 1000*150/100*2 = 3000.
    /// </summary>
    public string GetGoldVideoFairy(int addGold) {
        int map = Gameplay.instance.Map;
        TapOrcUtility.TapOrcNumber gold = FACTOR_F_G * map + TapOrcUtility.TapOrcNumber.TapOrcPow(BASE_F, map, RID_LV_F);
        gold = gold * (100 + GameParameter.instance.mIncrFairyGold + GameParameter.instance.mIncrFairyGoldByArtifact) / 100 * addGold;

        return gold.ToString();
    }

    public void AddGoldFairy(int addGold) {
        // A multiplier other than 1 plays a video when ads are on and one is ready. The gold is
        // added either way.
        if (Gameplay.instance.isUseAdsVideo && addGold != 1 && AdsManager.instance.IsReadyVideo()) { 
            AdsManager.instance.PlayeVideo();
        }

        AddGold(addGold);
    }

    private void AddGold(int addGold) {
        int map = Gameplay.instance.Map;
        TapOrcUtility.TapOrcNumber gold = FACTOR_F_G * map + TapOrcUtility.TapOrcNumber.TapOrcPow(BASE_F, map, RID_LV_F);
        gold = gold * (100 + GameParameter.instance.mIncrFairyGold + GameParameter.instance.mIncrFairyGoldByArtifact) / 100 * addGold;

        GoldManager.instance.AddFairyGold(gold, mTreasurePos);
        CanvasManager.instance.mFairyStatusImage.gameObject.SetActive(true);
        CanvasManager.instance.mFairyStatusText.gameObject.SetActive(true);
        CanvasManager.instance.mFairyStatusText.text = "+" + gold.ToString();

        // Update counts this down and hides the banner when it reaches zero.
        mFairyStatusTimer = 2f;
    }

    /// <summary>
    /// Rolls once per cycle. Up to 0.35 gives gold, up to 0.40 a diamond, and up to 0.60 the video
    /// offer, which falls back to gold when ads are off, not ready or throw. Higher rolls give a
    /// fairy skill if one can be activated, else gold. Any later treasure in the same cycle, such
    /// as the bonus fairy's, gives plain gold.
    /// </summary>
    public void GetRandomReward(Vector3 treasurePos) {
        mTreasurePos = treasurePos;

        ++GameParameter.instance.mTotalTreasureOpened;

        if (mHasGetRandomReward) {
            this.AddGold(1);
            return;
        }

        mHasGetRandomReward = true;

        float rand = UnityEngine.Random.Range(0f, 1f);

        if (rand <= 0.35f) {
            AddGold(1);
        } else if (rand <= 0.40f) {
            GoldManager.instance.AddFairyDiamond(treasurePos);

            CanvasManager.instance.mFairyStatusImage.gameObject.SetActive(true);
            CanvasManager.instance.mFairyStatusText.gameObject.SetActive(true);
            CanvasManager.instance.mFairyStatusText.text = "+1 Diamond";

            mFairyStatusTimer = 2f;
        } else if (rand <= 0.6f) {
            if (Gameplay.instance.isUseAdsVideo) {
                try {
                    if (AdsManager.instance.IsReadyVideo()) {
                        PopupManager.instance.popUpQuestionVideo.ActivePopUp(true);
                    }
                    else {
                        this.AddGold(1);
                    }
                }
                catch (Exception) {
                    this.AddGold(1);
                }
            }
            else {
                this.AddGold(1);
            }
        } else if (MCSkillManager.instance.CanActiveSkillByFairy()) {
            MCSkillManager.instance.ActiveFairySkill();

            CanvasManager.instance.mFairyStatusImage.gameObject.SetActive(true);
            CanvasManager.instance.mFairyStatusText.gameObject.SetActive(true);
            // The skill banner stays for 10 seconds, and its text is not set here.
            mFairyStatusTimer = 10f;
        } else {
            this.AddGold(1);
        }
    }

    private void DisableFairyStatus() {
        CanvasManager.instance.mFairyStatusImage.gameObject.SetActive(false);
        CanvasManager.instance.mFairyStatusText.gameObject.SetActive(false);
    }

    public void SetFairyStatus(string s) {
        CanvasManager.instance.mFairyStatusText.text = s;
    }

    /// <summary>
    /// Destroys the main fairy if one is still flying.
    /// </summary>
    public void Prestige() {
        if (mFairy) {
            Destroy(mFairy.gameObject);
        }
    }

    /// <summary>
    /// Spawns an extra fairy on the mirrored path. It is not held in mFairy, so it does not delay
    /// the timed spawns.
    /// </summary>
    public void CallFairyFromPet() {
        mFairyFromPet = Instantiate(mFairyPrefab).GetComponent<FairyController>();
        mFairyFromPet.transform.Rotate(0, 180, 0);
        mFairyFromPet.StartFairy(mBonusFairyPath);
    }
}
