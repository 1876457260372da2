/*
 * Keeps the player's save data in memory as one PlayerData object, reads it from and writes it to
 * a JSON file in Unity's persistent data folder, and serves per-stage values to the rest of the
 * game. The stage entry is picked by the active scene's build index minus one, and most accessors
 * first call CheckStage so that index has an entry. Load must run before any accessor, since they
 * all read PlayerData. Some setters write the file at once, while others only change memory until
 * a later Save. Tutorial progress is a single enum step, and several flags read from it decide
 * what the player may do.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

public class PlayerDataSystem : Singleton<PlayerDataSystem>
{
    /// <summary>
    /// Null until Load runs. Load leaves it non-null on every path, through NewData when the file
    /// is absent or unreadable, or when it holds JSON null.
    /// </summary>
    private PlayerData PlayerData;
    /// <summary>
    /// Built from the const FileName. A const can be used in a field initializer whatever its
    /// declaration order.
    /// </summary>
    private string FilePath = Path.Combine(Application.persistentDataPath, FileName);
    private const string FileName = "GameSave.dat";
    /// <summary>
    /// Growth bases for GetNewCost: a doge at table level 1 grows by 1.07 per purchase, and a doge
    /// at any other level by 1.175.
    /// </summary>
    private const float LEVEL1_COST_GCN = 1.07f;
    private const float LEVELn_COST_GCN = 1.175f;

    public void Save()
    {
        // Once Delete or PlayerPrefsSystem.DeleteAll has set IsDelete, every later save in the
        // session is skipped, so the deleted file is not written again.
        if (PlayerPrefsSystem.IsDelete) { return; }

        string json = JsonConvert.SerializeObject(PlayerData);
        byte[] byteFile = System.Text.Encoding.UTF8.GetBytes(json);

        // A failed write is only logged. The in-memory data stays as it is and the caller gets no
        // signal.
        try
        {
            File.WriteAllBytes(FilePath, byteFile);
        }
        catch(Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// A missing file starts fresh data, and so does a file that can't be read as a save, after the
    /// error is logged.
    /// </summary>
    public void Load()
    {
        try
        {
            if (!File.Exists(FilePath))
            {
                NewData();
                return;
            }

            var byteFile = File.ReadAllBytes(FilePath);
            var json = System.Text.Encoding.UTF8.GetString(byteFile);
            // A file holding the JSON literal null deserializes to null, which the check below
            // turns into new data.
            PlayerData = JsonConvert.DeserializeObject<PlayerData>(json);
            Debug.Log(json);
            if (PlayerData == null) NewData();
        }
        catch (FileNotFoundException e)
        {
            // A file removed between the existence check and the read lands here. Every other read
            // or parse error goes to the general catch, with the same result.
            Debug.Log(e);
            NewData();
        }
        catch (Exception e)
        {
            Debug.Log(e);
            NewData();
        }
    }

    /// <summary>
    /// Starts an empty save and raises the static PlayerPrefsSystem.IsNewData flag, which nothing
    /// in this class clears.
    /// </summary>
    private void NewData()
    {
        PlayerData = new PlayerData();
        PlayerPrefsSystem.IsNewData = true;
        Debug.Log("New Game");
    }

    /// <summary>
    /// Removes the file only and leaves PlayerData in memory untouched. Setting IsDelete stops Save
    /// from writing it back. When no file exists, nothing happens.
    /// </summary>
    public void Delete()
    {
        if (File.Exists(FilePath))
        {
            File.Delete(FilePath);
            PlayerPrefsSystem.IsDelete = true;
            Debug.Log("Delete File");
        }
    }

    /// <summary>
    /// Scene build index used as a 1-based stage number: build index 1 reads StageDatas[0], and
    /// build index 2 reads StageDatas[1].
    /// </summary>
    private int StageNow
    {
        get
        {
            return SceneManager.GetActiveScene().buildIndex;
        }
    }

    //--------------------------------------------------------------

    private void CheckStage()
    {
        // Appends one StageData when the active stage has no entry yet. With one stored entry and
        // build index 2, the count 1 is below 2, so a second entry is added and index 1 becomes
        // valid.
        if (StageNow > PlayerData.StageDatas.Count)
        {
            PlayerData.StageDatas.Add(new StageData());
        }
    }

    public int GetLevel()
    {
        CheckStage();
        return PlayerData.StageDatas[StageNow - 1].Level;
    }

    public void SetLevel(int level)
    {
        CheckStage();
        // Clamps to GameSystem.MaxLevel. Lower values are stored as given.
        if (level >= GameSystem.MaxLevel) { level = GameSystem.MaxLevel; }
        PlayerData.StageDatas[StageNow - 1].Level = level;
        Save();
    }

    public long GetExp()
    {
        CheckStage();
        return PlayerData.StageDatas[StageNow - 1].Exp;
    }

    /// <summary>
    /// Changes memory only; the value reaches the file on the next Save made by another setter.
    /// </summary>
    public void SetExp(long exp)
    {
        CheckStage();
        PlayerData.StageDatas[StageNow - 1].Exp = exp;
    }

    public long GetMoney()
    {
        CheckStage();
        return PlayerData.StageDatas[StageNow - 1].Money;
    }

    public void SetMoney(long money)
    {
        CheckStage();
        // Capped at GameSystem.MaxMoney and kept in memory only, until some other call saves.
        if (money >= GameSystem.MaxMoney) { money = GameSystem.MaxMoney; }
        PlayerData.StageDatas[StageNow - 1].Money = money;
    }

    public DateTime GetLeaveStageTime()
    {
        CheckStage();
        return PlayerData.StageDatas[StageNow - 1].LeaveStageTime;
    }

    /// <summary>
    /// Reads the given 1-based stage instead of the active one. CheckStage still covers only the
    /// active scene, so the requested stage must already have an entry.
    /// </summary>
    public DateTime GetLeaveStageTime(int stage)
    {
        CheckStage();
        return PlayerData.StageDatas[(stage - 1)].LeaveStageTime;
    }

    public void SetLeaveStageTime(DateTime leaveStageTime)
    {
        CheckStage();
        PlayerData.StageDatas[StageNow - 1].LeaveStageTime = leaveStageTime;
        Save();
    }

    public DateTime GetSpeedUpEndTime()
    {
        CheckStage();
        return PlayerData.StageDatas[StageNow - 1].SpeedUpEndTime;
    }

    public void SetSpeedUpEndTime(DateTime speedUpEndTime)
    {
        CheckStage();
        // Caps the boost at one hour from the unbiased clock. Asking for now plus 90 minutes gives
        // 90 ≥ 60, so the end becomes now plus one hour. Now plus 30 minutes is stored as given.
        if (new TimeSpan(speedUpEndTime.Ticks - UnbiasedTime.Instance.Now().Ticks).TotalMinutes >= 60)
        {
            speedUpEndTime = UnbiasedTime.Instance.Now().AddHours(1);
        }
        PlayerData.StageDatas[StageNow - 1].SpeedUpEndTime = speedUpEndTime;
        Save();
    }

    /// <summary>
    /// Setting the step changes memory only; it is written when a later setter saves.
    /// </summary>
    public eToturialStep CurrStep
    {
        get { return PlayerData.NoobStep; }
        set { PlayerData.NoobStep = value; }
    }

    public bool IsFinish_One_Stage { get { return CurrStep >= eToturialStep.Finish_One_Stage; } }
    public bool IsFinishTutorialAll { get { return CurrStep == eToturialStep.Finish_All; } }

    /// <summary>
    /// Moves to the enum member whose numeric value is one higher, so the step order is the
    /// declaration order of eToturialStep. Analytics receive the step being finished before the
    /// change.
    /// </summary>
    public void FinishStep(eToturialStep step)
    {
        AnalyticsSystem.FinishStep(step);
        int stepNo = (int)step;
        stepNo++;
        CurrStep = (eToturialStep)stepNo;
    }

    /// <summary>
    /// True strictly between Start and Finish_One_Stage. Buying is therefore blocked during the
    /// guided part and allowed at Start and from Finish_One_Stage on.
    /// </summary>
    public bool CantBuyDoge { get { return CurrStep > eToturialStep.Start && CurrStep < eToturialStep.Finish_One_Stage; } }

    public bool CanDragDoge
    {
        get
        {
            // During the guided part only the fuse and drag steps allow dragging. The comparison
            // with Finish_One_Stage is strict, so the step equal to it returns false.
            return CurrStep == eToturialStep.s3_Fuse
                || CurrStep == eToturialStep.s4_DragDogToRace
                || CurrStep == eToturialStep.s9_Fuse
                || CurrStep == eToturialStep.s10_DragDogToRace
                || CurrStep > eToturialStep.Finish_One_Stage;
        }
    }

    public bool CanMoveToRace
    {
        get
        {
            return CurrStep == eToturialStep.s4_DragDogToRace 
                || CurrStep == eToturialStep.s10_DragDogToRace
                || CurrStep > eToturialStep.Finish_One_Stage;
        }
    }

    /// <summary>
    /// Recall is blocked only while the step is s5_WaitToGetMoney; every other step allows it.
    /// </summary>
    public bool CanRecall { get { return CurrStep != eToturialStep.s5_WaitToGetMoney; } }


    public bool FuseStep
    {
        get { return CurrStep == eToturialStep.s3_Fuse || CurrStep == eToturialStep.s9_Fuse; }
    }

    public bool DragStep
    {
        get { return CurrStep == eToturialStep.s4_DragDogToRace || CurrStep == eToturialStep.s10_DragDogToRace; }
    }

    public string AppVersion
    {
        get { return PlayerData.AppVersion; }
        set { PlayerData.AppVersion = value; }
    }

    //-----------------------------------------------------------------
    public int GetDogePlaceStateCount()
    {
        CheckStage();
        CheckDogePlace();
        return PlayerData.StageDatas[StageNow -1].DogePlaceStates.Count;
    }

    public DogePlaceState GetDogePlaceState(int index)
    {
        CheckStage();
        CheckDogePlace();
        return PlayerData.StageDatas[StageNow - 1].DogePlaceStates[index];
    }

    /// <summary>
    /// Replaces the slot in memory only; no save follows.
    /// </summary>
    public void SetDogePlaceState(int index, DogePlaceState dogePlaceState)
    {
        CheckStage();
        CheckDogePlace();
        PlayerData.StageDatas[StageNow - 1].DogePlaceStates[index] = dogePlaceState;
    }

    /// <summary>
    /// A stage with no place list gets 15 default entries, so indexes 0 to 14 are valid for the get
    /// and set methods. A list that already has entries is left alone.
    /// </summary>
    private void CheckDogePlace()
    {
        if (PlayerData.StageDatas[StageNow - 1].DogePlaceStates.Count <= 0)
        {
            PlayerData.StageDatas[StageNow - 1].DogePlaceStates = new List<DogePlaceState>(new DogePlaceState[15]);
        }
    }

    //-----------------------------------------------------------------
    public DogeBuyState GetDogeBuyStates(string id)
    {
        CheckStage();
        var stageData = PlayerData.StageDatas[StageNow - 1];
        // An id seen for the first time gets a fresh DogeBuyState. It is stored in memory without
        // a save, so later calls and AddDogeBuyStatesTime find it.
        if (!stageData.DogeBuyStates.ContainsKey(id))
        {
            stageData.DogeBuyStates.Add(id, new DogeBuyState());
        }
        return stageData.DogeBuyStates[id];
    }

    /// <summary>
    /// cost = a * (b ^ n)
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public float GetNewCost(string id)
    {
        // Example: a base cost of 100 for a level-1 doge bought twice gives 100 × 1.07² ≈ 114.49.
        // At any other level it gives 100 × 1.175² ≈ 138.06.
        long a = TableStation.Load<DogeTable>().BaseCost(id);//init
        float b = (TableStation.Load<DogeTable>().Level(id) == 1) ? LEVEL1_COST_GCN : LEVELn_COST_GCN;//scale
        float n = GetDogeBuyStates(id).Times;//times
        return a * Mathf.Pow(b, n);
    }

    public void AddDogeBuyStatesTime(string id)
    {
        CheckStage();
        var stageData = PlayerData.StageDatas[StageNow - 1];
        // Indexing the dictionary needs an existing entry for id, which GetDogeBuyStates or
        // GetNewCost creates. The modified state is written back under the same key before saving.
        var dogeBuyState = stageData.DogeBuyStates[id];
        dogeBuyState.Times += 1;
        PlayerData.StageDatas[StageNow - 1].DogeBuyStates[id] = dogeBuyState;
        Save();
    }

    public void SetDogeBuyStatesIs10Per(string id, bool is10Per)
    {
        CheckStage();
        var stageData = PlayerData.StageDatas[StageNow - 1];
        var dogeBuyState = stageData.DogeBuyStates[id];
        dogeBuyState.Is10Per = is10Per;
        PlayerData.StageDatas[StageNow - 1].DogeBuyStates[id] = dogeBuyState;
        Save();
    }

    //-----------------------------------------------------------------
    public bool IsHaveDoge(string id)
    {
        CheckStage();
        return PlayerData.StageDatas[StageNow - 1].DogeHave.Contains(id);
    }

    /// <summary>
    /// Returns the stored list itself, so a caller's changes alter the save data without a save.
    /// </summary>
    public List<string> GetDogeHave()
    {
        CheckStage();
        return PlayerData.StageDatas[StageNow - 1].DogeHave;
    }

    public void AddDogeHave(string id)
    {
        CheckStage();
        PlayerData.StageDatas[StageNow - 1].DogeHave.Add(id);
        Save();
    }

    public string GetMaxDogeID()
    {
        CheckStage();
        return PlayerData.StageDatas[StageNow - 1].MaxDogeID;
    }

    public void SetMaxDogeID(string id)
    {
        // The id "None" is never recorded as the maximum.
        if (id == "None") { return; }

        CheckStage();
        string maxID = PlayerData.StageDatas[StageNow - 1].MaxDogeID;
        // DogeTable decides the ordering. Only a higher id is stored, reported to analytics and
        // saved.
        bool isNewMaxDoge = TableStation.Load<DogeTable>().IsNewMaxDogeID(maxID, id);
        if (!isNewMaxDoge) { return; }

        AnalyticsSystem.MaxDoge(id);
        PlayerData.StageDatas[StageNow - 1].MaxDogeID = id;
        Save();
    }

    public bool CheckNextIsMoreThanMaxID(string id)
    {
        // For "None" the answer is false without consulting the table.
        if (id == "None") { return false; }

        CheckStage();
        string maxID = PlayerData.StageDatas[StageNow - 1].MaxDogeID;
        return TableStation.Load<DogeTable>().IsNextMoreThanMaxID(maxID, id);
    }
}
