/// <summary>
/// Tutorial steps in play order: PlayerDataSystem.FinishStep moves to the next value, and a new
/// save starts at the first.
/// </summary>
public enum eToturialStep
{
    s1_Buy_1stDog,
    s2_Buy_2ndDog,
    s3_Fuse,
    s4_DragDogToRace,
    s5_WaitToGetMoney,
    s6_RecallDog,
    s7_NewBox,
    s8_BoxClick,
    s9_Fuse,
    s10_DragDogToRace,
    Finish_One_Stage,
    s12_OpenShop,
    s13_RatePopup,
    s14_OpenStage2,
    Finish_All,

    // Older names still used by callers.
    Start = s2_Buy_2ndDog,
    s5_RecallDog = s6_RecallDog,
    s11_1stGetMoney = Finish_One_Stage
}
