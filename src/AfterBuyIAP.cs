/// <summary>
/// Runs after a purchase succeeds.
/// </summary>
public delegate void AfterBuyIAP();
