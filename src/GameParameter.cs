/*
 * Holds the bonus percentages that other systems add into stats, along with the lifetime totals.
 * Init loads the totals from SaveGameManager. Refresh zeroes the hero-derived bonuses, has
 * HeroManager recompute them, recalculates the main character's damage, UI and heroes, and shows
 * the artifact-plus-hero damage total. Refresh and Prestige leave the ByArtifact fields unchanged.
 */
using GFramework;
using TapOrcUtility;

public class GameParameter : GFramework.Singleton<GameParameter> {
    public float mIncrMCCritChange;
    public int mIncrMCCritDmg;
    public int mIncrMCTapDmg;
    public int mIncrAllDmgByHero;
    public int mIncrEnemyGold;
    public int mIncrFairyGold;
    public int mIncrOfflineGold;

    public float mIncrMCCritChangeByArtifact;
    public int mIncrMCCritDmgByArtifact;
    public int mIncrAllDmgByArtifact;

    /// <summary>
    /// Percent points added to the base 5% coin-king chance in EnemyManager, so a value of 5 makes
    /// it 10%.
    /// </summary>
    public int mIncrGoldKingChange;

    public int mDecReviveTime;
    public int mIncrRelicWhenPresgite;
    /// <summary>
    /// Percent points added to the 1% window that EnemyManager places after the coin-king chance.
    /// </summary>
    public int mIncrDiamondKingChange;

    /// <summary>
    /// Added with mIncrFairyGold to the base 100 in the fairy gold multiplier.
    /// </summary>
    public int mIncrFairyGoldByArtifact;
    public int mIncrEnemyGoldByArtifact;

    public TapOrcNumber mTotalGold = 0;
    public long mTotalHit;
    public long mTotalEnemyKilled;
    public long mTotalBossKilled;
    public long mTotalCritHit;
    public long mTotalTreasureOpened;
    public int mHighestLevel;
    public int mTotalRelic;

    public void Init() {
        mTotalGold = new TapOrcNumber(SaveGameManager.instance.mSGTotalGold);
        mTotalHit = SaveGameManager.instance.mSGTotalHit;
        mTotalEnemyKilled = SaveGameManager.instance.mSGTotalEnemyKilled;
        mTotalBossKilled = SaveGameManager.instance.mSGTotalBossKilled;
        mTotalCritHit = SaveGameManager.instance.mSGTotalCritHit;
        mTotalTreasureOpened = SaveGameManager.instance.mSGTotalTreasureOpened;
        mHighestLevel = SaveGameManager.instance.mSGHighestLevel;
        mTotalRelic = SaveGameManager.instance.mSGTotalRelic;
    }

    /// <summary>
    /// Damage and UI are recalculated only after HeroManager has refilled the hero bonuses.
    /// </summary>
    public void Refresh() {
        this.mIncrMCCritChange = 0;
        this.mIncrMCCritDmg = 0;
        this.mIncrMCTapDmg = 0;
        this.mIncrAllDmgByHero = 0;
        this.mIncrEnemyGold = 0;
        this.mIncrFairyGold = 0;
        HeroManager.instance.CalculateGameParameter();

        MainCharacter.instance.CalculateRealDamage();
        MainCharacter.instance.RefreshUI();
        HeroManager.instance.RefreshByGameparameter();

        CanvasManager.instance.mUIAntifactTab.mAllDamageIncrTxt.text = (this.mIncrAllDmgByArtifact + this.mIncrAllDmgByHero).ToString();
    }

    /// <summary>
    /// Refresh repeats this zeroing and then recomputes the bonuses from the heroes.
    /// </summary>
    public void Prestige() {
        this.mIncrMCCritChange = 0;
        this.mIncrMCCritDmg = 0;
        this.mIncrMCTapDmg = 0;
        this.mIncrAllDmgByHero = 0;
        this.mIncrEnemyGold = 0;
        this.mIncrFairyGold = 0;

        this.Refresh();
    }
}
