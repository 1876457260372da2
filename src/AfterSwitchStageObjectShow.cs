/// <summary>
/// Runs once the stage curtain has closed.
/// </summary>
public delegate void AfterSwitchStageObjectShow();
