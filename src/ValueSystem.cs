using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 物品價值監控
/// </summary>
public class ValueSystem : SingletonMono<ValueSystem>
{

    public static readonly int LEVEL_2 = 2;
    public static readonly int LEVEL_3 = 3;
    public static readonly int LEVEL_10 = 10;
    public static readonly int LEVEL_12 = 12;
    public static readonly int LEVEL_13 = 13;
    #region 玩家價值
    #region 等級

    private int level;
    [SerializeField] private Text TextLevel;
    public int Level
    {
        get
        {
            return level;
        }

        set
        {
            level = value;
            // The level is capped at 99 before it is saved and displayed.
            if (level >= GameSystem.MaxLevel)
            {
                level = GameSystem.MaxLevel;
            }
            Singleton<PlayerDataSystem>.Instance.SetLevel(level);
            TextLevel.text = level.ToString();
            // The slider maximum is the exp needed for the current level, looked up by the level
            // number as a string.
            SliderExp.maxValue = TableStation.Load<ExpTable>().Exp(level.ToString());
        }
    }
    #endregion

    #region 經驗值

    private long exp;
    [SerializeField] private Slider SliderExp;
    public long Exp
    {
        get
        {
            return exp;
        }

        set
        {
            exp = value;
            Singleton<PlayerDataSystem>.Instance.SetExp(exp);
            // Crossing the threshold calls LevelUp, which subtracts the cost and, after the new
            // level's effects, sets the leftover through this same setter. Leftover exp that is still
            // high enough for the new level chains the next level-up.
            if (exp >= TableStation.Load<ExpTable>().Exp(Level.ToString()))
            {
                LevelUp();
            }
        }
    }

    [SerializeField] private GameObject PrefabParticleExp;
    [SerializeField] private RectTransform RectTransformExpFlyTarget;
    #endregion

    #region 金錢

    private long money;
    private long showmoney;
    [SerializeField] private Text TextMoney;
    public long Money
    {
        get
        {
            return money;
        }

        set
        {
            money = value;
            // Capped at 18 nines, which stays below long.MaxValue. Going over that value would
            // wrap negative.
            if (money >= GameSystem.MaxMoney)
            {
                money = GameSystem.MaxMoney;
            }
            Singleton<PlayerDataSystem>.Instance.SetMoney(money);
            // Listeners such as the buy button check run after the new value is saved.
            UnityEventMoneyOnChange.Invoke();

            // A drop or equal value is shown at once, and only a gain animates over 0.5 seconds,
            // from where a gain still counting up has got to.
            TextMoney.DOKill();
            if (ShowMoney >= money)
            {
                ShowMoney = money;
            }
            else
            {
                //tweening
                DOTween.To(() => ShowMoney, x => ShowMoney = x, money, 0.5f).SetTarget(TextMoney);
            }
        }
    }

    public long ShowMoney
    {
        get
        {
            return showmoney;
        }

        set
        {
            showmoney = value;
            TextMoney.text = UsefullMethod.MoneyString4Digit(showmoney);
        }
    }

    private UnityEvent UnityEventMoneyOnChange = new UnityEvent();
    #endregion

    #region 收集到的金錢數
    private long moneypersec;
    [SerializeField] private Text TextMoneyPerSec;
    public long MoneyPerSec
    {
        get
        {
            return moneypersec;
        }

        set
        {
            moneypersec = value;
            TextMoneyPerSec.text = UsefullMethod.MoneyString4Digit(moneypersec) + "/s";
        }
    }
    #endregion

    #endregion

    #region 功能區

    #region MONO

    private void Start()
    {

    }

    /// <summary>
    /// 給存檔資料覆蓋用的
    /// </summary>
    public void AwakeValue()
    {
        Level = Singleton<PlayerDataSystem>.Instance.GetLevel();
        // Assigning Exp can trigger LevelUp, so Level must be loaded before it.
        Exp = Singleton<PlayerDataSystem>.Instance.GetExp();
        // The display is set first so that the Money setter finds ShowMoney equal to the value and
        // does not tween from 0.
        ShowMoney = Singleton<PlayerDataSystem>.Instance.GetMoney();
        Money = Singleton<PlayerDataSystem>.Instance.GetMoney();
        MoneyPerSec = 0;
        SliderExp.value = Exp;
    }
    #endregion

    #region Logic

    /// <summary>
    /// 增加經驗值
    /// </summary>
    public void AddExp(long exp, Vector3 clonePos)
    {
        // Exp is added at once. The slider catches up only after the particle reaches the bar.
        Exp += exp;
        GameObject cloneParticleExp = Instantiate(PrefabParticleExp, clonePos, Quaternion.identity);
        //要跟SliderExp 做連動
        cloneParticleExp.transform.DOMove(RectTransformExpFlyTarget.position, .5f).OnComplete(delegate
        {
            //value toning
            SliderExp.DOValue(Exp, 0.25f);
            //死亡前等動畫
            StartCoroutine(ParticleExpWaitDestroy(cloneParticleExp));
        });
    }

    private IEnumerator ParticleExpWaitDestroy(GameObject particleExp)
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(particleExp);
    }

    /// <summary>
    /// 等級上升
    /// </summary>
    private void LevelUp()
    {
        if (Level >= GameSystem.MaxLevel)
        {
            return;
        }

        // Subtracts the current level's requirement before the increment. For example, 120 exp
        // against a cost of 100 leaves 20 at the next level. The setter runs at the end.
        exp -= TableStation.Load<ExpTable>().Exp(Level.ToString());
        long newdogecost = 0;
        Level++;

        #region CHECK

        // Levels 2 to 12 each add a board place, and levels 2 to 10 each add a footprint.
        if (Level >= LEVEL_2 && Level <= LEVEL_12)
        {
            SingletonMono<PlaceSystem>.Instance.AddPlace();
        }

        //增加footPrint
        if (Level >= LEVEL_2 && Level <= LEVEL_10)
        {
            SingletonMono<FootPrintGroup>.Instance.AddOnePlace();
        }

        if (Level == LEVEL_3)
        {
            SingletonMono<GameSystem>.Instance.OpenDragTip();
        }
        
        if (Level >= LEVEL_13)
        {
            //shop更新
            DogeTable doge = TableStation.Load<DogeTable>();
            //目前的關卡
            int stage = SingletonMono<GameSystem>.Instance.NowStage;
            //減去Level10已解鎖的狗
            int dogelevel = doge.Level(Singleton<PlayerDataSystem>.Instance.GetMaxDogeID()) - 4;
            //這個關卡最新的狗
            string newdog = doge.LevelToID(stage, dogelevel);
            // For example, a base cost of 50000 at level 13 gives 2*50000 + 15*100000 = 1,600,000.
            newdogecost = 2 * doge.BaseCost(newdog) + (Level + 2) * 100000;
        }
        #endregion

        #region TIPS
        //newdog 顯示中時, 等它播完再顯示
        if (UIStation.Canvas<TipsNewDoge>().IsOpen)
        {
            // Waits until the new-pet tip has finished, so the two tips never overlap.
            StartCoroutine(UIStation.Canvas<TipsLevelUp>().ShowWhenNewDogeOpen(Level, newdogecost));
        }
        else
        {
            UIStation.Canvas<TipsLevelUp>().Show(Level, newdogecost);
        }
        #endregion

        AnalyticsSystem.LevelUp(Level);
        // Saves the leftover; enough for the new level's requirement chains the next level-up.
        Exp = exp;
    }

    public void AddEventMoneyOnChange(UnityAction moneyOnChange)
    {
        UnityEventMoneyOnChange.AddListener(moneyOnChange);
    }

    public void RemoveEventMoneyOnChange(UnityAction moneyOnChange)
    {
        UnityEventMoneyOnChange.RemoveListener(moneyOnChange);
    }

    #endregion
    #endregion

}
