using UnityEngine;

/// <summary>
/// The race track: one footprint (a runner's place) for each level up to 10, the count of runners
/// on it, and the collider where a pet is dropped to race.
/// </summary>
public class FootPrintGroup : SingletonMono<FootPrintGroup>
{
    [SerializeField]
    private SpriteRenderer[] SpriteRendererFootPrints = new SpriteRenderer[10];
    public Collider2D Collider2DThis;
    private int PlaceCount;
    private int DogeCount;
    private bool IsFlash;
    private bool IsFlashOn;
    private float FlashTimer;
    private const float FlashTime = 0.25f;
    private readonly Color FreeColor = new Color(1f, 1f, 1f, 0.5f);

    public bool IsFull { get { return DogeCount >= PlaceCount; } }
    public bool IsMoreThanOne { get { return DogeCount > 1; } }
    public bool HasDogeRun { get { return DogeCount > 0; } }
    public Vector3 FirstFootPos { get { return SpriteRendererFootPrints[0].transform.position; } }

    /// <summary>
    /// GameSystem's money per second bonus: every footprint holds a runner.
    /// </summary>
    public bool IsAdd10Per()
    {
        return IsFull;
    }

    /// <summary>
    /// One footprint at level 1 and one more for each level up to 10; ValueSystem.LevelUp adds the
    /// later ones with AddOnePlace.
    /// </summary>
    public void AwakePlace()
    {
        PlaceCount = System.Math.Min(Singleton<PlayerDataSystem>.Instance.GetLevel(), SpriteRendererFootPrints.Length);
        RefreshFootPrints();
    }

    /// <summary>
    /// The bonus may change with the counts, so the money per second is refreshed.
    /// </summary>
    public void AddOnePlace()
    {
        PlaceCount++;
        RefreshFootPrints();
        SingletonMono<GameSystem>.Instance.RefreshMoneyPerSec();
    }

    public void MoveInOneDoge()
    {
        DogeCount++;
        RefreshFootPrints();
        SingletonMono<GameSystem>.Instance.RefreshMoneyPerSec();
    }

    public void MoveOutOneDoge()
    {
        DogeCount--;
        RefreshFootPrints();
        SingletonMono<GameSystem>.Instance.RefreshMoneyPerSec();
    }

    /// <summary>
    /// The free footprints blink while a pet is held.
    /// </summary>
    public void Flash()
    {
        IsFlash = true;
        IsFlashOn = true;
        FlashTimer = 0;
        RefreshFootPrints();
    }

    public void StopFlash()
    {
        IsFlash = false;
        IsFlashOn = false;
        RefreshFootPrints();
    }

    private void Update()
    {
        if (!IsFlash)
        {
            return;
        }
        FlashTimer += Time.deltaTime;
        if (FlashTimer >= FlashTime)
        {
            FlashTimer = 0;
            IsFlashOn = !IsFlashOn;
            RefreshFootPrints();
        }
    }

    /// <summary>
    /// Footprints past the place count are hidden; the first DogeCount are taken and lit.
    /// </summary>
    private void RefreshFootPrints()
    {
        for (int i = 0; i < SpriteRendererFootPrints.Length; i++)
        {
            SpriteRendererFootPrints[i].gameObject.SetActive(i < PlaceCount);
            SpriteRendererFootPrints[i].color = (i < DogeCount || IsFlashOn) ? Color.white : FreeColor;
        }
    }
}
