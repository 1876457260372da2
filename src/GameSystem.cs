/*
 * Runs a stage scene. On Start it sets up DPI, values, places and restored dogs, then pays offline
 * reward and drops offline boxes for the time since the saved leave time. Coroutines then drive
 * speed-up mode, which follows a saved end time, swaps UI and music, and notifies speed observers
 * so the money-per-second total is recomputed. Other coroutines watch the other stage's offline
 * cap and run an idle countdown for the drag hint. Pause and quit save the leave time, and resume
 * pays the time away again. It also lends out trail colours from a pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSystem : SingletonMono<GameSystem>, IUpdateMono, ISpeedSubject {

    /// <summary>
    /// Largest money value; it still fits in a long, whose maximum is about 9.2e18.
    /// </summary>
    public const long MaxMoney = 999999999999999999;
    public const int MaxLevel = 99;
    [SerializeField]
    private Text TextSpeedUpTime;
    [SerializeField]
    private Animator AnimatorSpeedUpGruop;
    [SerializeField]
    private ParticleSystem ParticleSystemTipsSpeedUp;
    [SerializeField]
    private Sprite[] SpritesButtonSpeedUP = new Sprite[2];
    [SerializeField]
    private Image ImageButtonSpeedUp, ImageSpeedUpUnderLight;
    [SerializeField]
    private RectTransform RectTransformBigDamnBlock;
    private TutorialSystem tutorial;
    private List<ISpeedObserver> observers;
    /// <summary>
    /// Pool of colour strings lent out by GetTrailColor and returned by PutTrailColor.
    /// </summary>
    private List<string> ListTrailColor = new List<string>(){"FF3232","FF9000","FFF600","2AFF00","00FF9C","5CFFF5","259BFF","4D5EFF","CC00FF","FE82FF"};
    /// <summary>
    /// Last reachability seen, so CheckNetwork only touches the video icon when the state changes.
    /// </summary>
    private NetworkReachability networkStatus;
    
    
    /// <summary>
    /// Applied to the money rate when FootPrintGroup reports its bonus.
    /// </summary>
    private const double
        MULTIPLE_Bonus = 1.1;
    
    //離線
    public const int
        OFFLINE_TIME_MIN        = 3,
        OFFLINE_TIME_LIMIT      = 240,
        OFFLINE_TIME_ADD_2X     = 120,
        OFFLINE_TIME_ADD_4X     = 240,
        OFFLINE_TIME_ADD_8X     = 480,
        OFFLINE_TIME_ADD_NOADS  = 120;
    
    
    /// <summary>
    /// Minutes of absence per offline box: 100 minutes away gives 100 / 31 = 3 boxes.
    /// </summary>
    private const int
        CLONE_BOX_NEED_MIN = 31;
    
    //TIPS時間
    private const float IDLE_CD = 8f; 
    /// <summary>
    /// Seconds left before the drag hint appears; CountDownIdleToTip lowers it in fixed steps.
    /// </summary>
    private float cdIng;
    //==================================================
    //實體
    //==================================================
    public int NowStage { 
        // The stage is the active scene's build index. The stage checks below handle 1 and 2, and
        // other values mostly get stage 1 behaviour.
        get{ return SceneManager.GetActiveScene().buildIndex; } 
    }
    public bool IsSpeedUp { get; private set; }
    public static TutorialSystem Tutorial { get { return SingletonMono<GameSystem>.Instance.tutorial; } }

    //==================================================
    //實現
    //==================================================
    void Awake() {
        //////////////////////////////////////////////////////
        ResourceStation.Instance.Initialize();

        // Without loaded prefs the game goes back to scene 0, and Start then skips all setup for
        // this scene.
        if(!PlayerPrefsSystem.IsLoaded) SceneManager.LoadScene(0);

        tutorial = GetComponent<TutorialSystem>();
        observers = new List<ISpeedObserver>();
    }

    void Start() {
        if(!PlayerPrefsSystem.IsLoaded) return;
        SingletonMono<UpdateSystem>.Instance.AddUpdateMono(this);
        CheckCountDownIdleToTip();
        InitializeGame();
    }

    /// <summary>
    /// Order matters here. DPI comes first for layout, and places are set before CloneSystem
    /// restores dogs into them. Offline boxes come after the restore, so restored dogs are already
    /// in the scene when boxes are placed.
    /// </summary>
    private void InitializeGame(){
        StartCoroutine(DelayHideBigDamnBlock());
        SingletonMono<DpiSystem>.Instance.SetupDpi();
        SingletonMono<ValueSystem>.Instance.AwakeValue();
        SingletonMono<FootPrintGroup>.Instance.AwakePlace();
        SingletonMono<PlaceSystem>.Instance.DefaultPlace();
        SingletonMono<CloneSystem>.Instance.Initialize();
        MathOffline();
        OfflineBox();
        // The time away is paid; the resume message that a starting game also gets finds none.
        Singleton<PlayerDataSystem>.Instance.SetLeaveStageTime(UnbiasedTime.Instance.Now());
        StartCoroutine(CheckSpeedUp());
        StartCoroutine(CheckOtherStageOfflineFull());        
        networkStatus = Application.internetReachability;
        SingletonMono<UISystem>.Instance.ShowSpeedVideoIcon(Application.internetReachability != NetworkReachability.NotReachable);
    }

    private IEnumerator DelayHideBigDamnBlock(){
        yield return new WaitForSeconds(.5f);
        // Moves the blocking panel far off to the right after half a second instead of disabling
        // it.
        RectTransformBigDamnBlock.anchoredPosition = Vector2.right*10000;
    }

    private IEnumerator CheckOtherStageOfflineFull(){
        SingletonMono<UISystem>.Instance.HideOfflineFullTips();
        // Skipped until every tutorial step is done.
        if(Singleton<PlayerDataSystem>.Instance.CurrStep < eToturialStep.Finish_All) yield break;

        // Picks the other stage: 1 gives 2, 2 gives 1, and anything else gives 1.
        int _stage = 1;
        switch(NowStage){
            case 1: _stage = 2; break;
            case 2: _stage = 1; break;
        }
        
        // Minutes since the other stage was left are checked every frame against CheckTimeLimit,
        // which uses the current stage's purchases. The tip shows once that limit is reached, and
        // then the coroutine ends.
        bool _offlineNotFull = new TimeSpan(UnbiasedTime.Instance.Now().Ticks - Singleton<PlayerDataSystem>.Instance.GetLeaveStageTime(_stage).Ticks).TotalMinutes < CheckTimeLimit();
        while(_offlineNotFull){
            _offlineNotFull = new TimeSpan(UnbiasedTime.Instance.Now().Ticks - Singleton<PlayerDataSystem>.Instance.GetLeaveStageTime(_stage).Ticks).TotalMinutes < CheckTimeLimit();
            yield return null;
        }
        SingletonMono<UISystem>.Instance.ShowOfflineFullTips();
    }

    public void FixedUpdateDo() {}
    public void UpdateDo() {
        
        CheckEscape();
        CheckNetwork();
    }
    private void CheckEscape(){
        // In Unity the Android back button also reports as Escape.
        if(Input.GetKeyDown(KeyCode.Escape)){
            SingletonMono<UISystem>.Instance.DoPopupOrTipsEscapeDo();
        }
    }
    private void CheckNetwork(){
        if(networkStatus != Application.internetReachability){
            SingletonMono<UISystem>.Instance.ShowSpeedVideoIcon(Application.internetReachability != NetworkReachability.NotReachable);
            networkStatus = Application.internetReachability;
        }
    }
    public void LateUpdateDo() {}

    public bool IsEnable() { return this.enabled; }

    //增加時間
    //自動增加時間150s
    public void AddSpeedUpEndTime() {
        AnalyticsSystem.FinishUseSpeedUp();
        // If the end time has passed, a new 150 second window starts now and the popup shows.
        // Otherwise 150 seconds are added to the running window, e.g. 60 seconds left becomes 210.
        if (DateTime.Compare(UnbiasedTime.Instance.Now(), Singleton<PlayerDataSystem>.Instance.GetSpeedUpEndTime()) > 0) {
            UIStation.Canvas<PopupSpeedUp>().Show();
            Singleton<PlayerDataSystem>.Instance.SetSpeedUpEndTime(UnbiasedTime.Instance.Now().AddSeconds(150f));
        } else {
            Singleton<PlayerDataSystem>.Instance.SetSpeedUpEndTime(Singleton<PlayerDataSystem>.Instance.GetSpeedUpEndTime().AddSeconds(150f));
        }
        // The finish sound plays 0.1 seconds later from a coroutine.
        StartCoroutine(DelayPlayAdsSound());
    }

    public IEnumerator DelayPlayAdsSound(){
        yield return new WaitForSeconds(.1f);
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.AdsFinish);
    }

    //SpeedUp倒數中
    private IEnumerator CheckSpeedUp() {
        while (true) {
            // Runs every frame for the life of the object. The IsSpeedUp flag limits the UI swap
            // and observer notification to the frame the state changes, while effects, countdown
            // text and music are refreshed every frame.
            if (DateTime.Compare(UnbiasedTime.Instance.Now(), Singleton<PlayerDataSystem>.Instance.GetSpeedUpEndTime()) <= 0) {
                //speedup 未使用時間 更換至SpeedUp UI
                if(!IsSpeedUp){
                    IsSpeedUp = true;
                    NotifySpeed(IsSpeedUp);
                    AnimatorSpeedUpGruop.Play("Idle");
                    ImageButtonSpeedUp.sprite = SpritesButtonSpeedUP[1];
                    ImageSpeedUpUnderLight.color = Color.white;
                }
                //speedup 特效
                if(!ParticleSystemTipsSpeedUp.isPlaying) ParticleSystemTipsSpeedUp.Play();
                
                // Whole seconds left until the end time, formatted by UsefullMethod.TimeString.
                TextSpeedUpTime.text = UsefullMethod.TimeString((int)new TimeSpan((Singleton<PlayerDataSystem>.Instance.GetSpeedUpEndTime().Ticks - UnbiasedTime.Instance.Now().Ticks)).TotalSeconds);
                
                PlaySpeedUpBGM();
            }
            else {
                //speedup 使用完 更換至tips Ui
                if(IsSpeedUp){
                    IsSpeedUp = false;
                    NotifySpeed(IsSpeedUp);
                    AnimatorSpeedUpGruop.Play("Tips");
                    ImageButtonSpeedUp.sprite = SpritesButtonSpeedUP[0];
                    ImageSpeedUpUnderLight.color = Color.clear;
                    TextSpeedUpTime.text = string.Empty;
                }
                
                //stop speedup 特效
                if(ParticleSystemTipsSpeedUp.isPlaying) ParticleSystemTipsSpeedUp.Stop();

                PlayCommonBGM();
            }

            yield return null;
        }
    }

    private void PlayCommonBGM(){
        switch (NowStage) {
            case 1:
                SingletonMono<MusicSystem>.Instance.PlayBGM(BGMName.Stage1, true);
                break;
            case 2:
                SingletonMono<MusicSystem>.Instance.PlayBGM(BGMName.Stage2, true);
                break;
            default:
                SingletonMono<MusicSystem>.Instance.PlayBGM(BGMName.Stage1, true);
                break;
        }
    }
    private void PlaySpeedUpBGM(){
        switch (NowStage) {
            case 1:
                SingletonMono<MusicSystem>.Instance.PlayBGM(BGMName.SpeedUp1, true);
                break;
            case 2:
                SingletonMono<MusicSystem>.Instance.PlayBGM(BGMName.SpeedUp2, true);
                break;
            default:
                SingletonMono<MusicSystem>.Instance.PlayBGM(BGMName.SpeedUp1, true);
                break;
        }
    }

    #region 實現監聽

    /// <summary>
    /// Adding an observer twice has no effect.
    /// </summary>
    public void Register(ISpeedObserver observer) {
        if (!observers.Contains(observer)){
            observers.Add(observer);
        }
    }

    /// <summary>
    /// The money rate is recomputed even if the observer was never registered.
    /// </summary>
    public void UnRegister(ISpeedObserver observer) {
        if (observers.Contains(observer)){
            observers.Remove(observer);
        }

        RefreshMoneyPerSec();
    }

    private void NotifySpeed(bool isSpeedUp) {
        // An exception from any observer ends the loop and skips the refresh; it is only logged.
        try{
            for (int i = 0, count = observers.Count; i < count; i++){
                observers[i].Notify(isSpeedUp);
            }
            RefreshMoneyPerSec();
        }catch(Exception e){
            Debug.Log(e);
        } 
    }
    #endregion

    //==================================================
    //其他
    //==================================================
    private long CalculateTotalMoneyPerSec() {
        // Sums NowMoneyPerSec over registered observers that are DogeRun, doubles the sum during
        // speed-up and adds 10% with the footprint bonus, e.g. 25 becomes 50, then 55. Each step
        // rounds to two places and then casts to long, which drops any fraction.
        long total = 0;
        for (int i = 0, count = observers.Count; i < count; i++){
            if (observers[i] is DogeRun) {
                total += (observers[i] as DogeRun).NowMoneyPerSec();
            }
        }
        if (IsSpeedUp) total = (long)Math.Round(total * 2d, 2);
        if(SingletonMono<FootPrintGroup>.Instance.IsAdd10Per())  total = (long)Math.Round(total * MULTIPLE_Bonus, 2);
        return total;
    }
    public void RefreshMoneyPerSec() {
        SingletonMono<ValueSystem>.Instance.MoneyPerSec = CalculateTotalMoneyPerSec();
    }

    void OnApplicationQuit() {
        ClosePauseSave();
        Debug.Log("Game Quit");
    }
    /// <summary>
    /// Resuming runs offline reward and boxes again using the leave time saved on pause, then
    /// marks that time away as paid.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if (pause) {
            ClosePauseSave();
            Debug.Log("Game Pause");
        }else{
            MathOffline();
            OfflineBox();
            if (PlayerPrefsSystem.IsLoaded) Singleton<PlayerDataSystem>.Instance.SetLeaveStageTime(UnbiasedTime.Instance.Now());
        }
    }

    /// <summary>
    /// Does nothing when prefs are not loaded. Otherwise it lets PlaceSystem check places, stamps
    /// the leave time and app version, then saves.
    /// </summary>
    public void ClosePauseSave() {
        if (!PlayerPrefsSystem.IsLoaded) return;

        SingletonMono<PlaceSystem>.Instance.CheckPlace();
        Singleton<PlayerDataSystem>.Instance.SetLeaveStageTime(UnbiasedTime.Instance.Now());
        Singleton<PlayerDataSystem>.Instance.AppVersion = Application.version;
        Singleton<PlayerDataSystem>.Instance.Save();
    }

    private void MathOffline() {
        //版本號錯誤
        if (!PlayerPrefsSystem.IsLoaded) return;

        // A leave time at or after now pays nothing.
        if (DateTime.Compare(UnbiasedTime.Instance.Now(), Singleton<PlayerDataSystem>.Instance.GetLeaveStageTime()) <= 0) return;

        // Whole minutes since the leave time; the fraction is dropped.
        int totalMin = (int)new TimeSpan(UnbiasedTime.Instance.Now().Ticks - Singleton<PlayerDataSystem>.Instance.GetLeaveStageTime().Ticks).TotalMinutes;
        Debug.Log("Open Time:" + UnbiasedTime.Instance.Now());
        Debug.Log("Leave Time:" + Singleton<PlayerDataSystem>.Instance.GetLeaveStageTime());
        Debug.Log("Total Min:" + totalMin);
        int usefulTime = CheckTimeLimit();
        
        // Minutes deferred by an earlier call are added in and cleared.
        if(PlayerPrefsSystem.OfflineSaveMin > 0){
            totalMin += PlayerPrefsSystem.OfflineSaveMin;
            PlayerPrefsSystem.OfflineSaveMin = 0;
        }
        
        // Under 3 minutes pays nothing, and anything above the limit is capped, e.g. 500 minutes
        // with a 360 minute limit pays 360.
        if (totalMin < OFFLINE_TIME_MIN) return;
        if (totalMin > usefulTime) totalMin = usefulTime;
        
        Debug.Log("Final Total Min:" + totalMin);
        //建立多少後才顯示
        if (SingletonMono<UIStation>.Instance.HaveTipsShow()) {
            PlayerPrefsSystem.OfflineSaveMin += totalMin;
        } else {
            ShowOffline(totalMin);
        }
    }

    //計算離線時間上限
    private int CheckTimeLimit() {
        // Base cap of 240 minutes. The current stage's 2x, 4x and 8x purchases add 120, 240 and
        // 480, and no-ads adds 120, so stage 1 with everything bought reaches 1200.
        int usefulTime = OFFLINE_TIME_LIMIT;
        if(NowStage == 1){
            if (PlayerPrefsSystem.Is2TimesProfit) usefulTime += OFFLINE_TIME_ADD_2X;
            if (PlayerPrefsSystem.Is4TimesProfit) usefulTime += OFFLINE_TIME_ADD_4X;
            if (PlayerPrefsSystem.Is8TimesProfit) usefulTime += OFFLINE_TIME_ADD_8X;
        }else if(NowStage == 2){
            if (PlayerPrefsSystem.Is2TimesProfit_S2) usefulTime += OFFLINE_TIME_ADD_2X;
            if (PlayerPrefsSystem.Is4TimesProfit_S2) usefulTime += OFFLINE_TIME_ADD_4X;
            if (PlayerPrefsSystem.Is8TimesProfit_S2) usefulTime += OFFLINE_TIME_ADD_8X;
        }
        if (PlayerPrefsSystem.IsNoVideoAd) usefulTime += OFFLINE_TIME_ADD_NOADS;
        return usefulTime;
    }
    
    public void ShowOffline(int totalMin) {
        
        double totalOfflineReward = 0;
        double rewardPerDogThisRound = 0;
        // Only dogs on the race count. Each pays its table ProfitPerUnit per minute; the sum is a
        // double, cast to long for the popup.
        for (int i = 0, count = Singleton<PlayerDataSystem>.Instance.GetDogePlaceStateCount(); i < count; i++) {
            var dogState = Singleton<PlayerDataSystem>.Instance.GetDogePlaceState(i);
            if (dogState.IsOnRace) {
                rewardPerDogThisRound = TableStation.Load<DogeTable>().ProfitPerUnit(dogState.ID);
                totalOfflineReward += rewardPerDogThisRound * totalMin;
            }
        }

        UIStation.Canvas<TipsOffline>().Show((long)totalOfflineReward, totalMin);
    }

    private void OfflineBox(){
        if(!PlayerPrefsSystem.IsLoaded) return;

        // Boxes only drop once the first stage is finished.
        if(!Singleton<PlayerDataSystem>.Instance.IsFinish_One_Stage) return;

        if (DateTime.Compare(UnbiasedTime.Instance.Now(), Singleton<PlayerDataSystem>.Instance.GetLeaveStageTime()) <= 0) return;
        
        int totalMin = (int)new TimeSpan(UnbiasedTime.Instance.Now().Ticks - Singleton<PlayerDataSystem>.Instance.GetLeaveStageTime().Ticks).TotalMinutes;
        
        int boxToClone = totalMin / CLONE_BOX_NEED_MIN;

        // The number of places checked grows with level: level 1 checks 4 and level 12 or above
        // checks 15. A null ID counts as empty, and the box count is capped at the empty count.
        int placeCanBox = Singleton<PlayerDataSystem>.Instance.GetLevel() - 1 ;
        if(placeCanBox > 11) placeCanBox = 11;
        placeCanBox += 4;

        int emptyPlaces = 0;
        for(int i = 0; i < placeCanBox; i++){
            if(Singleton<PlayerDataSystem>.Instance.GetDogePlaceState(i).ID == null) emptyPlaces ++;
        }

        if(boxToClone > emptyPlaces) boxToClone = emptyPlaces;

        for(int i = 0; i < boxToClone; i++){
            // Each call places one boxed dog at a random empty place.
            SingletonMono<CloneSystem>.Instance.CheckMaxToCloneDoge();
        }
    }

    //FTUE for dragging
    private void CheckCountDownIdleToTip(){
        // Starts the idle countdown only while the drag tutorial is not done and the level is at
        // least ValueSystem.LEVEL_3.
        if(!PlayerPrefsSystem.HadDragTutorial && Singleton<PlayerDataSystem>.Instance.GetLevel() >= ValueSystem.LEVEL_3){
            IsHideTip = true;
            StartCoroutine(CountDownIdleToTip());
        }
        
    }

    public void OpenDragTip(){
        
        // More than one footprint marks the drag tutorial done. Otherwise another countdown
        // starts, sharing cdIng with any countdown already running.
        if(SingletonMono<FootPrintGroup>.Instance.IsMoreThanOne) {
            PlayerPrefsSystem.HadDragTutorial = true;
        }else{
            StartCoroutine(CountDownIdleToTip());
        }
    }

    public bool IsHideTip {   
        get; private set;
    }

    IEnumerator CountDownIdleToTip(){

        cdIng = IDLE_CD;

        // Checks once per fixed step; the loop ends only when there is more than one footprint.
        while(true) {

            yield return new WaitForFixedUpdate();

            if(SingletonMono<FootPrintGroup>.Instance.IsMoreThanOne) {
                PlayerPrefsSystem.HadDragTutorial = true;
                yield break;
            }
            
            // The hint fires once, on the step where cdIng drops below zero while IsHideTip is
            // true. After that cdIng stays negative and nothing more happens until ResetIdleCD
            // restores 8 seconds.
            if(cdIng > 0){
                cdIng -= Time.fixedDeltaTime;
                if(cdIng < 0 && IsHideTip) {
                    ShowTipDragToRace();
                }
            }
        }
    }

    private void ShowTipDragToRace(){
        Doge targetDoge = SingletonMono<PlaceSystem>.Instance.GetMaxLvDoge();
        // No dog to point at means no hint.
        if(targetDoge == null) return;
        tutorial.ShowTipDragToRace(targetDoge.FINGER_NORMAL_POS);
    }

    public void HideAndResetIdleCD() {
        HideTip();
        ResetIdleCD();
    }

    public void BackToIdle() {
        // Restarts the countdown only while IsHideTip is true.
        if(IsHideTip)
            ResetIdleCD();
    }
    public void ResetIdleCD() {
        cdIng = IDLE_CD;
    }

    public void ResidentIdle() {
        // A negative value halts the countdown without ever showing the hint.
        cdIng = -1;
    }

    public void HideTip() {
        IsHideTip = true;
    }

    public void ShowTip() {
        IsHideTip = false;
    }

    /// <summary>
    /// Lends a random colour and takes it out of the pool, so it is not handed out again until
    /// PutTrailColor returns it. An empty pool yields "000000".
    /// </summary>
    public string GetTrailColor(){
        string color = string.Empty;
        if(ListTrailColor.Count <= 0) {
            //不應該接到這個
            return "000000";
        }
        
        if(ListTrailColor.Count == 1)
            color = ListTrailColor[0];
        else {
            int range = UnityEngine.Random.Range(0, ListTrailColor.Count);
            // Int Random.Range stays below Count, and the clamps keep the index inside the list.
            if(range < 0)
                range = 0;
            if(range > ListTrailColor.Count-1)
                range = ListTrailColor.Count-1;
            color = ListTrailColor[range];
        }
        ListTrailColor.Remove(color);
        return color;
    }
    /// <summary>
    /// Adds the colour back without checking for duplicates.
    /// </summary>
    public void PutTrailColor(string color) {
        ListTrailColor.Add(color);
    }
}
