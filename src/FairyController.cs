/*
 * Moves one fairy along an iTween path and handles a single tap on it. StartFairy flies it along
 * the given path. OnTouch drops a treasure at its position, hides what it carries, records trophy
 * and mission progress and sends it off towards x=10. OnDone destroys it when either path ends.
 */
using UnityEngine;
using Spine;

public class FairyController : MonoBehaviour {
    public GameObject mTreasurePrefab;
    public GameObject mTreasureOnFairy;

    /// <summary>
    /// Set on the first tap, so each fairy yields only one treasure.
    /// </summary>
    private bool mIsTouched;

    public void OnTouch() {
        if (mIsTouched) {
            return;
        }
        mIsTouched = true;

        var treasure = Instantiate(mTreasurePrefab, this.gameObject.transform.position, Quaternion.identity) as GameObject;
        
        // Without mTreasureOnFairy, the treasure is flagged as Halloween and the Spine slot "Layer
        // 17" is made fully transparent instead.
        if (mTreasureOnFairy) {
            mTreasureOnFairy.SetActive(false);
        }
        else {            
            treasure.GetComponent<TreasureController>().IsHalloweenEvent = true;
            Slot bag = this.GetComponent<SkeletonAnimation>().skeleton.FindSlot("Layer 17");
            bag.a = 0;
        }

        Vector3[] path = { this.gameObject.transform.position, new Vector3(10, this.gameObject.transform.position.y, this.gameObject.transform.position.z) };

        // Stops the entry tween before the exit path starts, so the two moves do not overlap.
        iTween.Stop(this.gameObject);
        iTween.MoveTo(this.gameObject, iTween.Hash(
                    "path", path,
                    "time", 0.5f,
                    "speed", 20f,
                    "easetype", "Linear",
                    "oncomplete", "OnDone"
                )
            );

        TrophyManager.instance.AddTrophyRecord("FAIRY", 1);
        TOSoundManager.instance.PlaySFX("FairyTap");

        PopupManager.instance.popUpDailyMissionManager.UpdateActionDLMission(3);
    }

    public void StartFairy(Vector3[] path) {
        this.gameObject.transform.position = path[0];
        iTween.MoveTo(this.gameObject, iTween.Hash(
                    "path", path,
                    "time", 1f,
                    "speed", 5f,
                    "easetype", "Linear",
                    "oncomplete", "OnDone"
                )
            );
    }

    /// <summary>
    /// Invoked by iTween's oncomplete at the end of the entry path or the exit path.
    /// </summary>
    void OnDone() {
        GameObject.Destroy(this.gameObject);
    }
}
