/*
 * Save data: tutorial step, app version and per-stage records of progress, money, timers, place
 * and buy states and owned doge IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerData
{
    public eToturialStep NoobStep;

    public List<StageData> StageDatas = new List<StageData>();

    public string AppVersion = string.Empty;
}

public class StageData
{
    public long Exp;

    public int Level = 1;

    public long Money = 2000;

    /// <summary>
    /// Field initializers take the current time when a StageData is created.
    /// </summary>
    public DateTime LeaveStageTime = DateTime.Now;

    public DateTime SpeedUpEndTime = DateTime.Now;

    public List<DogePlaceState> DogePlaceStates = new List<DogePlaceState>();

    public Dictionary<string, DogeBuyState> DogeBuyStates = new Dictionary<string, DogeBuyState>();

    public List<string> DogeHave = new List<string>();

    public string MaxDogeID = string.Empty;
}
