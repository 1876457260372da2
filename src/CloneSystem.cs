/*
 * Puts dog objects onto the place slots. Initialize restores the saved dogs. Once the first stage
 * is finished, a timer fires every 15 to 25 seconds and either wakes the rabbit or drops a boxed
 * dog whose level is rolled from the highest owned level. Every spawn path instantiates the prefab
 * under a place transform, fills a DogePlaceState and passes it to Doge.SetData. The tutorial
 * paths add a move-in tween, collider limits and finger hints. Initialize must run before any
 * restore, because it picks the tutorial callback that restoring invokes.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CloneSystem : SingletonMono<CloneSystem>, IUpdateMono {

    //==================================================
    //參數
    //==================================================
    private static readonly Vector3 Doge_LocPos = Vector3.up * 1.35f;
    private delegate void Tutorial(Doge doge, int placeIdx);
    [SerializeField]
    private GameObject PrefabDoge;
    [SerializeField]
    private Rabbit Rabbit;
    private float CloneTargetTime, CloneTimer;
    /// <summary>
    /// Chosen in Initialize and called by CloneDogeRecover for each restored dog with an ID; it is
    /// null until Initialize runs.
    /// </summary>
    private Tutorial TutorialProcess;
    /// <summary>
    /// While this is true the clone timer keeps counting but never fires; once it is cleared, a
    /// timer already past its target fires on the next frame.
    /// </summary>
    public bool CanNotDoCloneTime;
    
    private const float
        RABBIT_PROBABILITY = 0.3f;

    private const int
        PLACE_IDX_0 = 0;
    
    void Start() {
        SingletonMono<UpdateSystem>.Instance.AddUpdateMono(this);
        // First spawn delay, drawn again after each firing; float Random.Range gives any value
        // from 15 to 25 seconds.
        CloneTargetTime = UnityEngine.Random.Range(15f, 25f);
    }

    public void Initialize()
    {
        //檢查START
        if (Singleton<PlayerDataSystem>.Instance.IsFinish_One_Stage) {
            // After a stage has been finished, restored dogs get no tutorial setup.
            TutorialProcess = Empty;
        }else {
            TutorialProcess = ShowTutorial;
        }

        //加狗
        RecoverDoge();
    }
    public bool IsEnable() { return this.enabled; }
    public void FixedUpdateDo() {}
    public void UpdateDo() {
        // Before the first stage is finished the timer does not advance at all, so no timed spawns
        // happen.
        if (!Singleton<PlayerDataSystem>.Instance.IsFinish_One_Stage) return;
        MathCloneTime();
    }
    public void LateUpdateDo() {}

    private bool IsEnableRabbit {
        // Each read makes a fresh roll, so each firing gives the rabbit about a 30% chance and a
        // dog about 70%.
        get{ return UnityEngine.Random.Range(0f, 1f) <= RABBIT_PROBABILITY; }
    }
    
    private void MathCloneTime() {

        CloneTimer += Time.deltaTime;
        // Example: with a target of 20 seconds this branch runs on the first frame CloneTimer
        // reaches 20. Whatever happens inside, the timer resets and a new target is drawn. So a
        // firing where the rabbit is already active, every place is full or the upgrade tip is
        // open spawns nothing.
        if(CloneTimer >= CloneTargetTime && !CanNotDoCloneTime) {
            
            if (IsEnableRabbit){
                if (!Rabbit.IsEnable()){
                    Rabbit.ActiveRabbit();
                }
            }
            else if (!SingletonMono<PlaceSystem>.Instance.IsFull() && !UIStation.Canvas<TipsAdsUpgrade>().IsOpen){
                CheckMaxToCloneDoge();
            }

            CloneTimer = 0;
            CloneTargetTime = UnityEngine.Random.Range(15f, 25f);
        }
    }

    //==================================================
    //建構與銷毀
    //==================================================
    private void RecoverDoge() {

        DogePlaceState dogePlaceState;
        var TransformsDogePlaces = SingletonMono<PlaceSystem>.Instance.TransformsDogePlaces;
        // Walks every place index and rebuilds only the places whose saved state has a non-empty
        // ID.
        for (int i = 0, count = TransformsDogePlaces.Count; i < count; i++) {
            dogePlaceState = Singleton<PlayerDataSystem>.Instance.GetDogePlaceState(i);
            if (!String.IsNullOrEmpty(dogePlaceState.ID)) {
                CloneDogeRecover(TransformsDogePlaces[i], dogePlaceState, i);
            }
        }
    }

    /// <summary>
    /// Looks up the level of the highest owned dog and lets CloneTable roll a clone level from it.
    /// It converts that level to the ID for the current stage and spawns the dog boxed in blue at a
    /// random empty place. Nothing spawns when no place is empty.
    /// </summary>
    public void CheckMaxToCloneDoge(){
        //最大等級
        string MaxID = Singleton<PlayerDataSystem>.Instance.GetMaxDogeID();
        
        //隨機一個等級(基於最大等級)
        int MaxLv = TableStation.Load<DogeTable>().Level(MaxID);
        int cloneLevel = TableStation.Load<CloneTable>().RandomCloneLevel(MaxLv);
        
        //算IDDog
        string levelID_1 = TableStation.Load<DogeTable>().LevelToID(SingletonMono<GameSystem>.Instance.NowStage, cloneLevel);

        //clone 狗
        CloneDoge(id:levelID_1, boxType:eBoxType.Blue);
    }
    
    private Doge GetNewDoge(Transform parent, DogePlaceState dogePlaceState) {
        
        //create object
        Doge newDoge = Instantiate(PrefabDoge, parent).GetComponent<Doge>();
        
        newDoge.transform.localPosition = Doge_LocPos;

        //設置零序
        newDoge.transform.SetAsFirstSibling();

        return newDoge;
    }
    public void CloneDoge(string id = "", eBoxType boxType = eBoxType.Blue) {

        // An empty list means every place is occupied; returning here keeps the random index below
        // in range.
        var Transforms = SingletonMono<PlaceSystem>.Instance.EmptyDogePlaces;
        if (Transforms.Count <= 0) return;

        //隨機挑選
        int idx = GetRandomNum(Transforms.Count);
        
        //狗的狀態
        DogePlaceState dogePlaceState = new DogePlaceState();
        dogePlaceState.IsBoxing = true;
        dogePlaceState.BoxType = boxType;
        
        //create object and resize
        Doge newDoge = GetNewDoge(Transforms[idx], dogePlaceState);

        // A null or empty id falls back to the current stage's level-1 dog. In both branches the
        // ID is filled in before SetData reads the state.
        if (String.IsNullOrEmpty(id)) {
            //1級狗
            dogePlaceState.ID = TableStation.Load<DogeTable>().Level1Doge(SingletonMono<GameSystem>.Instance.NowStage);
            newDoge.SetData(dogePlaceState);
        } else {
            dogePlaceState.ID = id;
            newDoge.SetData(dogePlaceState);
        }
    }

    /// <summary>
    /// Unlike CloneDoge, this always takes the first entry of the empty-place list, and it calls
    /// TutorialSet before SetData.
    /// </summary>
    public void TutorialCloneDoge(string id = "") {
        var Transforms = SingletonMono<PlaceSystem>.Instance.EmptyDogePlaces;
        if (Transforms.Count <= 0) return;

        //狗的狀態
        DogePlaceState dogePlaceState = new DogePlaceState();
        dogePlaceState.IsBoxing = true;
        dogePlaceState.BoxType = eBoxType.Blue;
        
        //first
        //create object and resize
        Doge newDoge = GetNewDoge(Transforms[0], dogePlaceState);
        newDoge.TutorialSet();
        if (String.IsNullOrEmpty(id)) {
            //1級狗
            dogePlaceState.ID = TableStation.Load<DogeTable>().Level1Doge(SingletonMono<GameSystem>.Instance.NowStage);
            newDoge.SetData(dogePlaceState);
        }
        else {
            dogePlaceState.ID = id;
            newDoge.SetData(dogePlaceState);
        }
    }
    /// <summary>
    /// Same flow as CloneDoge, except the dog starts out of its box and its box type is orange.
    /// </summary>
    public void CloneDogeNoBox(string id = "") {

        var Transforms = SingletonMono<PlaceSystem>.Instance.EmptyDogePlaces;
        if (Transforms.Count <= 0) return;

        //隨機挑選
        int idx = GetRandomNum(Transforms.Count);
        
        //狗的狀態
        DogePlaceState dogePlaceState = new DogePlaceState();
        dogePlaceState.IsBoxing = false;
        dogePlaceState.BoxType = eBoxType.Orange;
        
        //create object and resize
        Doge newDoge = GetNewDoge(Transforms[idx], dogePlaceState);

        if (String.IsNullOrEmpty(id)) {
            //1級狗
            dogePlaceState.ID = TableStation.Load<DogeTable>().Level1Doge(SingletonMono<GameSystem>.Instance.NowStage);
            newDoge.SetData(dogePlaceState);
        }
        else {
            dogePlaceState.ID = id;
            newDoge.SetData(dogePlaceState);
        }
    }

    /// <summary>
    /// Random.Range with int bounds returns 0 to max - 1, e.g. 0 to 4 for five empty places; the
    /// clamp keeps the index inside that range.
    /// </summary>
    private int GetRandomNum(int max) {
        int randomIdx = UnityEngine.Random.Range(0, max);
        if (randomIdx < 0)
            randomIdx = 0;
        else if (randomIdx > max - 1)
            randomIdx = max - 1;
        return randomIdx;
    }

    private DogePlaceState Lv1NoBoxState(){
        return new DogePlaceState() {
            IsBoxing = false,
            BoxType = eBoxType.Blue,
            ID = TableStation.Load<DogeTable>().Level1Doge(SingletonMono<GameSystem>.Instance.NowStage),
        };
    }
    
    /// <summary>
    /// Spawns the dog at a world position and tweens it into its place over 0.25 seconds. Its data
    /// is set at once, so it is already a level-1 unboxed dog while it moves.
    /// </summary>
    public void CloneDoge1MoveIn(Vector3 startPos) {
        
        var Transforms = SingletonMono<PlaceSystem>.Instance.EmptyDogePlaces;
        if (Transforms.Count <= 0) return;

        //隨機挑選
        int idx = GetRandomNum(Transforms.Count);
        
        //create object and resize
        Doge newDoge = Instantiate(PrefabDoge, Transforms[idx]).GetComponent<Doge>();
        newDoge.transform.position = startPos;
        newDoge.transform.DOLocalMove(Doge_LocPos, .25f);
        
        //設置零序
        newDoge.transform.SetAsFirstSibling();

        //1級狗
        newDoge.SetData(Lv1NoBoxState());
    }

    public void TutorialDoge1MoveIn(Vector3 startPos, int placeIdx) {
        // Uses the given place index directly, without checking whether that place is empty.
        var TransformDogePlace = SingletonMono<PlaceSystem>.Instance.TransformsDogePlaces[placeIdx];
        
        //create object and resize
        Doge newDoge = Instantiate(PrefabDoge, TransformDogePlace).GetComponent<Doge>();
        newDoge.transform.position = startPos;
        // When the 0.25 second tween ends, the dog stays clickable only if it landed in place 0.
        // Both buy steps are then marked done, and finger hints point at this dog for fusing and
        // at the buy button.
        newDoge.transform.DOLocalMove(Doge_LocPos, .25f).OnComplete(()=>{
            newDoge.GetComponent<BoxCollider2D>().enabled = (placeIdx == PLACE_IDX_0);
            newDoge.TutorialSet();
            GameSystem.Tutorial.FinishStep(eToturialStep.s2_Buy_2ndDog);
            GameSystem.Tutorial.FinishStep(eToturialStep.s1_Buy_1stDog);
            GameSystem.Tutorial.ShowTutorial(eToturialStep.s3_Fuse, newDoge.FINGER_NORMAL_POS, true);
            GameSystem.Tutorial.ShowTutorial(eToturialStep.s2_Buy_2ndDog, SingletonMono<UISystem>.Instance.FingerOnButtonBuyPos, true);
        });

        //設置零序
        newDoge.transform.SetAsFirstSibling();

        //1級狗
        newDoge.SetData(Lv1NoBoxState());
    }

    /// <summary>
    /// placeIdx is passed on to TutorialProcess; the default of -1 matches neither place check in
    /// ShowTutorial.
    /// </summary>
    private void CloneDogeRecover(Transform parent, DogePlaceState dogePlaceState, int placeIdx = -1) {
        
        Doge newDoge = GetNewDoge(parent, dogePlaceState);

        // An empty ID falls back to the first ID in DogeTable and skips the tutorial callback.
        if (String.IsNullOrEmpty(dogePlaceState.ID)) {
            dogePlaceState.ID = TableStation.Load<DogeTable>().ListID[0];
            newDoge.SetData(dogePlaceState);
        }else {
            newDoge.SetData(dogePlaceState);
            TutorialProcess(newDoge, placeIdx);
        }
    }

    private void Empty(Doge doge, int placeIdx){ }
    /// <summary>
    /// Only the dog in place 0, or the one in place 1 while the player data's DragStep is set,
    /// keeps its collider enabled; every other restored dog cannot be touched.
    /// </summary>
    private void ShowTutorial(Doge doge, int placeIdx) {     
        bool isNormal = (placeIdx == PLACE_IDX_0);
        bool isTutorial = (Singleton<PlayerDataSystem>.Instance.DragStep && placeIdx == 1);
        doge.GetComponent<BoxCollider2D>().enabled = (isNormal || isTutorial);
        doge.TutorialSet();
        GameSystem.Tutorial.ShowTutorial(eToturialStep.s3_Fuse, doge.FINGER_NORMAL_POS, true);
        GameSystem.Tutorial.ShowTutorial(eToturialStep.s9_Fuse, doge.FINGER_NORMAL_POS, true);
    }
}
