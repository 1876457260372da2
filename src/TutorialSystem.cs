/*
 * Drives the first-run tutorial on screen. It reads and advances the step kept in
 * PlayerDataSystem.CurrStep, shows a pointing finger, and opens buttons and popups as the player's
 * highest doge level rises. Callers ask ShowTutorial for a step, and it acts only when that step
 * is the current one; FinishStep advances the step and hides the finger. The finger hints run as
 * coroutines that slide the finger between two points each frame. They stop when the step changes,
 * or, for the free tip, when GameSystem reports the tip hidden.
 */
using System.Collections;
using UnityEngine;

public class TutorialSystem : MonoBehaviour
{
    [SerializeField] private Transform TransformFinger;
    /// <summary>
    /// Armature on the finger, taken in Start. The slide coroutines freeze its first animation
    /// while moving and play it again when they end.
    /// </summary>
    private DragonBones.UnityArmatureComponent FingerUAC;

    private const float DELAY = 0.5f;

    /// <summary>
    /// Max doge levels that unlock features. The first three trigger on an exact match in
    /// CheckNewDogeTutorial, and the stage switch on any level at or above 13.
    /// </summary>
    private const int OpenSpeed_MaxDogeLv = 4;
    private const int OpenShop__MaxDogeLv = 6;
    private const int RatePopup_MaxDogeLv = 7;
    private const int SwitchStage_MaxDogeLv = 13;

    /// <summary>
    /// Finger slide speeds in units per second, chosen by whether the horizontal run exceeds
    /// Distance.
    /// </summary>
    private const float SHORT_MOVE_SPEED = 3f;
    private const float LONG_MOVE_SPEED = 6f;
    private const float Distance = 2.5f;//m

    private void Start()
    {
        FingerUAC = TransformFinger.GetComponent<DragonBones.UnityArmatureComponent>();
        SingletonMono<UISystem>.Instance.CheckButtonStatus();
        Debug.LogError(string.Format("CurrStep({0})", Singleton<PlayerDataSystem>.Instance.CurrStep));

        // Once the first stage is finished, the guided finger is hidden and the milestone checks
        // run at startup. Before that, the UI is put into tutorial mode.
        if (Singleton<PlayerDataSystem>.Instance.IsFinish_One_Stage)
        {
            HideFinger();
            CheckNewDogeTutorial();
            CheckOpenButton();
        }
        else
        {
            SingletonMono<UISystem>.Instance.TutorialingSet(true);
        }
    }

    public void ShowTutorial(eToturialStep step, Vector3 fingerPos, bool showFinger = true)
    {
        // Calls for any other step are ignored, so callers can ask for several steps and only the
        // current one reacts.
        var nowStep = Singleton<PlayerDataSystem>.Instance.CurrStep;
        if(nowStep == step)
        {
            if (showFinger)
            {
                // Moved now and made visible DELAY seconds later through Invoke.
                TransformFinger.position = fingerPos;
                Invoke("ShowFinger", DELAY);
            }

            if (step == eToturialStep.s2_Buy_2ndDog)
            {
                SingletonMono<UISystem>.Instance.SetTutorialBuy(true);
            }

            if (step == eToturialStep.s3_Fuse)
            { 
                ShowTutorialFuse(step);
            }

            if (step == eToturialStep.s4_DragDogToRace)
            {
                StartCoroutine(ShowTutorialDragToRace(step));
            }

            if (step == eToturialStep.s9_Fuse)
            {
                ShowTutorialFuse(step);
            }

            if (step == eToturialStep.s10_DragDogToRace)
            {
                StartCoroutine(ShowTutorialDragToRace(step));
            }

            // The rate popup waits for other tips to close, while the IAP button appears at once.
            if (step == eToturialStep.s13_RatePopup)
            {
                StartCoroutine(CheckToPopupRate());
                SingletonMono<UISystem>.Instance.ShowButtonIAP();
            }

            if (step == eToturialStep.s14_OpenStage2)
            {
                SingletonMono<UISystem>.Instance.ActiveButtonSwitchStage(showFinger);
            }
        }
    }

    private IEnumerator CheckToPopupRate()
    {
        // Waits one physics step, then for each tip in turn to close. A tip that reopens after its
        // own loop has passed is not waited for again.
        yield return new WaitForFixedUpdate();
        //看新框是否開啟
        while (UIStation.Canvas<TipsNewDoge>().IsOpen)
        {
            yield return new WaitForFixedUpdate();
        }

        //看升級框是否開啟
        while (UIStation.Canvas<TipsLevelUp>().IsOpen)
        {
            yield return new WaitForFixedUpdate();
        }

        UIStation.Canvas<PopupRate>().Show();
    }

    private IEnumerator CheckToPopupNewStage()
    {
        yield return new WaitForFixedUpdate();
        //看新框是否開啟
        while (UIStation.Canvas<TipsNewDoge>().IsOpen)
        {
            yield return new WaitForFixedUpdate();
        }

        //看升級框是否開啟
        while (UIStation.Canvas<TipsLevelUp>().IsOpen)
        {
            yield return new WaitForFixedUpdate();
        }

        //看離開提示是否開啟
        while (UIStation.Canvas<TipsOffline>().IsOpen)
        {
            yield return new WaitForFixedUpdate();
        }

        UIStation.Canvas<TipsNewStage>().Show();
        // Acts only if the current step is s14_OpenStage2 by then; the new-stage tip is shown
        // either way.
        ShowTutorial(eToturialStep.s14_OpenStage2, SingletonMono<UISystem>.Instance.FingerOnButtonSwitchPos, true);
    }

    private void ShowFinger()
    {
        TransformFinger.gameObject.SetActive(true);
    }

    private void HideFinger()
    {
        TransformFinger.gameObject.SetActive(false);
    }

    public void FinishStep(eToturialStep step)
    {
        // Finish_All is the last step, and any step other than the current one is ignored, so
        // repeated or late finish calls do not skip steps.
        if (step == eToturialStep.Finish_All) { return; }

        if (step != Singleton<PlayerDataSystem>.Instance.CurrStep) { return; }

        Singleton<PlayerDataSystem>.Instance.FinishStep(step);

        // A finger still waiting on ShowTutorial's delay is not shown for the finished step.
        CancelInvoke("ShowFinger");
        HideFinger();

        Debug.LogError(string.Format("FinishStep({0}) => {1}", step, Singleton<PlayerDataSystem>.Instance.CurrStep));

        if (step == eToturialStep.s6_RecallDog)
        {
            // After the recall step, a level-2 doge of the current stage is cloned through
            // CloneSystem.
            string id = TableStation.Load<DogeTable>().LevelToID(SingletonMono<GameSystem>.Instance.NowStage, 2);
            SingletonMono<CloneSystem>.Instance.TutorialCloneDoge(id);
        }

        else if(step == eToturialStep.s10_DragDogToRace)
        {
            // Finishing s10 ends the guided stage. The recursive call advances past
            // Finish_One_Stage only if the step reached after s10 equals it.
            Finish_One_Stage();
            FinishStep(eToturialStep.Finish_One_Stage);
        }
    }

    /// <summary>
    /// GetOnRaceDoge must return a doge here. Its collider is turned back on for normal play.
    /// </summary>
    private void Finish_One_Stage()
    {
        HideFinger();

        Doge doge = SingletonMono<PlaceSystem>.Instance.GetOnRaceDoge();
        doge.GetComponent<BoxCollider2D>().enabled = true;

        SingletonMono<UISystem>.Instance.TutorialingSet(false);
    }

    public void CheckCloneDogeTutorial(bool isBoxing, Vector3 pos)
    {
        // A boxed clone finishes s7 and then asks for s8, which shows only if that finish moved
        // the step to s8. An unboxed clone offers both drag steps, and only the current one
        // reacts.
        if (isBoxing)
        { 
            FinishStep(eToturialStep.s7_NewBox);
            ShowTutorial(eToturialStep.s8_BoxClick, pos);
        }
        else
        {
            ShowTutorial(eToturialStep.s4_DragDogToRace, pos);
            ShowTutorial(eToturialStep.s10_DragDogToRace, pos);
        }
    }

    public void CheckNewDogeTutorial()
    {
        if (Singleton<PlayerDataSystem>.Instance.IsFinishTutorialAll) { return; }

        var noobStep = Singleton<PlayerDataSystem>.Instance.CurrStep;
        var maxDogeID = Singleton<PlayerDataSystem>.Instance.GetMaxDogeID();
        var level = TableStation.Load<DogeTable>().Level(maxDogeID);
        if (level == OpenSpeed_MaxDogeLv)
        {
            // The speed-up button is switched on or off according to whether a doge is running on
            // the footprints.
            SingletonMono<UISystem>.Instance.ActiveButtonSpeedUp(SingletonMono<FootPrintGroup>.Instance.HasDogeRun);
            
        }
        
        if(level == OpenShop__MaxDogeLv)
        {
            SingletonMono<UISystem>.Instance.ShowButtonShop();
            ShowTutorial(eToturialStep.s12_OpenShop, SingletonMono<UISystem>.Instance.FingerOnButtonShopPos);
        }
        
        if (level == RatePopup_MaxDogeLv)
        {
            // The rate step shows no finger, but ShowTutorial still starts the popup wait.
            ShowTutorial(eToturialStep.s13_RatePopup, Vector3.zero, false);
        }
        
        // Fires for any level at or above 13, and each call starts its own wait.
        if (level >= SwitchStage_MaxDogeLv)
        {
            Debug.Log(string.Format("ShowTutorial({0}, {1}, {2}", eToturialStep.s14_OpenStage2, Vector3.zero, false));
            StartCoroutine(CheckToPopupNewStage());
        }
    }

    public void CheckOpenButton()
    {
        // Only stage 1 sets these buttons here. Example: max doge level 5 turns speed-up on and
        // the stage switch off.
        if (SingletonMono<GameSystem>.Instance.NowStage == 1)
        {
            var maxDogeID = Singleton<PlayerDataSystem>.Instance.GetMaxDogeID();
            var level = TableStation.Load<DogeTable>().Level(maxDogeID);
            SingletonMono<UISystem>.Instance.ActiveButtonSpeedUp(level >= OpenSpeed_MaxDogeLv);
            SingletonMono<UISystem>.Instance.ActiveButtonSwitchStage(level >= SwitchStage_MaxDogeLv);
        }
    }

    private IEnumerator ShowTutorialDragToRace(eToturialStep step)
    {
        // org is where ShowTutorial placed the finger, and each pass of the loop jumps back to it.
        var org = TransformFinger.position;

        yield return new WaitForSeconds(DELAY);
        
        // The armature's animation may not exist yet, so the coroutine waits frame by frame until
        // it does.
        while (FingerUAC.animation == null)
        {
            yield return new WaitForEndOfFrame();
        }

        var animationName = FingerUAC.animation.animationNames[0];
        FingerUAC.animation.GotoAndStopByTime(animationName, 0);

        // The target is one unit right of the footprint group at the finger's own height, so the
        // slide is horizontal.
        var end = SingletonMono<FootPrintGroup>.Instance.transform.position + Vector3.right;
        end.y = org.y;
        TransformFinger.position = org;

        // Example: org.x 0 and end.x 3 give a run of 3, above 2.5, so the speed is 6. With a fixed
        // step of 0.02 s the finger moves 0.12 per frame and reaches the end in 25 frames before
        // jumping back.
        float speed = end.x - org.x > Distance ? LONG_MOVE_SPEED : SHORT_MOVE_SPEED;
        
        while (true)
        {
            // When the step advances, the loop ends and the animation plays again; FinishStep is
            // what hides the finger.
            if (Singleton<PlayerDataSystem>.Instance.CurrStep != step)
            {
                FingerUAC.animation.Play(animationName, -1);
                yield break;
            }

            if (TransformFinger.position.x >= end.x)
            {
                TransformFinger.position = org;
            }

            yield return new WaitForEndOfFrame();
            TransformFinger.position = Vector3.MoveTowards(TransformFinger.position, end, speed * Time.fixedDeltaTime);
        }
    }

    private void ShowTutorialFuse(eToturialStep step)
    {
        Doge[] doges = null;
        // With fewer than two idle doges, nothing is shown for this step.
        if (GetIdleDoges(2, out doges))
        {
            StartCoroutine(ShowTutorialFuse(doges[0].FINGER_NORMAL_POS, doges[1].FINGER_NORMAL_POS, step));
        }
    }

    /// <summary>
    /// Fills doges in place order with the first num doges that are not racing, fusing or boxing.
    /// On false the array may be only partly filled.
    /// </summary>
    private bool GetIdleDoges(int num, out Doge[] doges)
    {
        var transforms = SingletonMono<PlaceSystem>.Instance.TransformsDogePlaces;
        doges = new Doge[num];
        int idleDogeCount = 0;
        for (int i = 0; i < transforms.Count; i++)
        {
            Doge doge = transforms[i].GetComponentInChildren<Doge>();
            if (doge == null) { continue; }

            if (doge.IsOnRace || doge.IsPlayFuse || doge.IsBoxing) { continue; }

            doges[idleDogeCount] = doge;
            idleDogeCount++;

            if (idleDogeCount >= doges.Length) { break; }
        }

        if(idleDogeCount < doges.Length) { return false; }

        return true;
    }

    public IEnumerator ShowTutorialFuse(Vector3 start, Vector3 end, eToturialStep step)
    {
        TransformFinger.position = start;

        // A realtime wait, so this delay runs even while Time.timeScale is 0, unlike the scaled
        // wait in the drag hint.
        yield return new WaitForSecondsRealtime(DELAY);
        
        while (FingerUAC.animation == null)
        {
            yield return new WaitForEndOfFrame();
        }

        var animationName = FingerUAC.animation.animationNames[0];
        FingerUAC.animation.GotoAndStopByTime(animationName, 0);

        while (true)
        {
            if (Singleton<PlayerDataSystem>.Instance.CurrStep != step)
            {
                FingerUAC.animation.Play(animationName, -1);
                yield break;
            }

            // MoveTowards lands exactly on end, so this check fires once a slide finishes and
            // restarts it from start.
            if (TransformFinger.position == end)
            {
                TransformFinger.position = start;
            }

            yield return new WaitForEndOfFrame();
            TransformFinger.position = Vector3.MoveTowards(TransformFinger.position, end, SHORT_MOVE_SPEED * Time.fixedDeltaTime);
        }
    }

    public void ShowTipDragToRace(Vector3 pos)
    {
        // The tip shows the finger at once, without ShowTutorial's delay, and does not depend on
        // the tutorial step.
        FingerUAC.transform.position = pos;
        ShowFinger();
        StartCoroutine(ShowTipDragToRace());
    }

    private IEnumerator ShowTipDragToRace()
    {
        SingletonMono<GameSystem>.Instance.ShowTip();
        Vector3 org = TransformFinger.position;

        while (FingerUAC.animation == null)
        {
            yield return new WaitForEndOfFrame();
        }

        var animationName = FingerUAC.animation.animationNames[0];
        FingerUAC.animation.GotoAndStopByTime(animationName, 0);
        var end = GetEndPos(org);
        TransformFinger.position = org;

        float speed = end.x - org.x > Distance ? LONG_MOVE_SPEED : SHORT_MOVE_SPEED;
        
        while (true)
        {
            // Unlike the step-driven hints, this one stops on GameSystem's IsHideTip flag and
            // hides the finger itself.
            if (SingletonMono<GameSystem>.Instance.IsHideTip)
            {
                FingerUAC.animation.Play(animationName, -1);
                HideFinger();
                yield break;
            }

            if (TransformFinger.position.x >= end.x)
            {
                TransformFinger.position = org;
            }

            yield return new WaitForEndOfFrame();
            TransformFinger.position = Vector3.MoveTowards(TransformFinger.position, end, speed * Time.fixedDeltaTime);
        }
    }

    /// <summary>
    /// Example with the first footprint at y 2: a start at y 1.5 gives 2.5 ≥ 2, so the end goes to
    /// y 1. A start at y 0 gives 1 &lt; 2, so the end stays at y 0. The end x is always one unit
    /// right of the footprint group.
    /// </summary>
    private Vector3 GetEndPos(Vector3 startPos)
    {
        var trans = SingletonMono<FootPrintGroup>.Instance.transform;
        var vector3 = trans.position;
        vector3.x += 1;
        var y = SingletonMono<FootPrintGroup>.Instance.FirstFootPos.y;
        if ((startPos.y + 1) >= y)
        {
            vector3.y = y - 1;
        }
        else
        {
            vector3.y = startPos.y;
        }
        return vector3;
    }
}
