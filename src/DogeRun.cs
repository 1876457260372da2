using System;
using UnityEngine;
using DragonBones;

/// <summary>
/// A pet on the race track. It runs the rabbit's track (RabbitState.cs), twice as fast while the
/// speed-up is on, and pays its profit into ValueSystem.Money every PayTime seconds.
/// </summary>
public class DogeRun : MonoBehaviour, IUpdateMono, ISpeedObserver
{
    public DogeRunStateNow Now;
    public Transform TransformDogeRun;
    public Action TutorialShow;
    [SerializeField]
    private GameObject PrefabGetMoneyUI;
    [SerializeField]
    private SpriteRenderer SpriteRendererTrail;
    private string ID;
    private string TrailColor;
    private float Angle;
    private float PayTimer;
    private int SpeedMultiple = 1;
    public float Speed = 4;
    private const float PayTime = 1f;
    private const float Radius = 4.6f;
    private const double MULTIPLE_Bonus = 1.1;
    private readonly Vector3 LineUpTarget = new Vector3(4.6f, 3.2f);
    private readonly Vector3 LineDownTarget = new Vector3(-4.6f, -2.7f);
    private readonly Vector3 CenterUp = new Vector3(0, 3.2f);
    private readonly Vector3 CenterDown = new Vector3(0, -2.7f);

    /// <summary>
    /// A pet just dropped: it runs from the drop point to the top of the right line, as the rabbit
    /// does.
    /// </summary>
    public void SetDataByDoge(string id)
    {
        SetDataByReClone(id, DogeRunStateNow.LineUp);
    }

    /// <summary>
    /// Doge instantiated the runner at its saved position and rotation; it goes on in that state.
    /// </summary>
    public void SetDataByReClone(string id, DogeRunStateNow now)
    {
        ID = id;
        var prefabObjectDoge = ResourceStation.Load(eSourceDirectory.Doge, TableStation.Load<DogeTable>().Name(ID), TransformDogeRun);
        prefabObjectDoge.GetComponent<UnityArmatureComponent>().animation.Play(null, -1);

        TrailColor = SingletonMono<GameSystem>.Instance.GetTrailColor();
        var rgb = Convert.ToInt32(TrailColor, 16);
        SpriteRendererTrail.color = new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1f);

        SetState(now);
        SingletonMono<UpdateSystem>.Instance.AddUpdateMono(this);
        SingletonMono<GameSystem>.Instance.Register(this);
        Notify(SingletonMono<GameSystem>.Instance.IsSpeedUp);
    }

    public void Notify(bool isSpeedUp)
    {
        SpeedMultiple = isSpeedUp ? 2 : 1;
    }

    /// <summary>
    /// Pays per second without the speed-up; GameSystem adds the speed-up and the track's bonus.
    /// </summary>
    public long NowMoneyPerSec()
    {
        return (long)(Profit() / PayTime);
    }

    /// <summary>
    /// The pet's profit times the highest profit rate bought for this stage.
    /// </summary>
    private long Profit()
    {
        bool is2, is4, is8;
        if (SingletonMono<GameSystem>.Instance.NowStage == 2)
        {
            is2 = PlayerPrefsSystem.Is2TimesProfit_S2;
            is4 = PlayerPrefsSystem.Is4TimesProfit_S2;
            is8 = PlayerPrefsSystem.Is8TimesProfit_S2;
        }
        else
        {
            is2 = PlayerPrefsSystem.Is2TimesProfit;
            is4 = PlayerPrefsSystem.Is4TimesProfit;
            is8 = PlayerPrefsSystem.Is8TimesProfit;
        }
        int rate = is8 ? 8 : is4 ? 4 : is2 ? 2 : 1;
        return TableStation.Load<DogeTable>().ProfitPerUnit(ID) * rate;
    }

    public void FixedUpdateDo()
    {
    }

    public void UpdateDo()
    {
        float step = Speed * SpeedMultiple * Time.deltaTime;
        switch (Now)
        {
            case DogeRunStateNow.LineUp:
                RunLine(LineUpTarget, 0, step, DogeRunStateNow.CircleUp);
                break;
            case DogeRunStateNow.CircleUp:
                RunCircle(CenterUp, Radius, 0, step, DogeRunStateNow.LineDown);
                break;
            case DogeRunStateNow.LineDown:
                RunLine(LineDownTarget, 180, step, DogeRunStateNow.CircleDown);
                break;
            case DogeRunStateNow.CircleDown:
                RunCircle(CenterDown, -Radius, 180, step, DogeRunStateNow.LineUp);
                break;
        }

        PayTimer += Time.deltaTime * SpeedMultiple;
        if (PayTimer >= PayTime)
        {
            PayTimer -= PayTime;
            Pay();
        }
    }

    public void LateUpdateDo()
    {
    }

    public bool IsEnable()
    {
        return enabled && gameObject.activeSelf;
    }

    /// <summary>
    /// On a circle the angle is read from the position, so a saved runner goes on where it was;
    /// a negative radius mirrors the circle as in RabbitStateCircleDown.
    /// </summary>
    private void SetState(DogeRunStateNow now)
    {
        Now = now;
        if (Now == DogeRunStateNow.CircleUp || Now == DogeRunStateNow.CircleDown)
        {
            var radius = Now == DogeRunStateNow.CircleUp ? Radius : -Radius;
            var dir = TransformDogeRun.position - (Now == DogeRunStateNow.CircleUp ? CenterUp : CenterDown);
            Angle = (float)Math.Atan2(dir.y / radius, dir.x / radius);
        }
    }

    private void RunLine(Vector3 target, float rotationZ, float step, DogeRunStateNow next)
    {
        TransformDogeRun.position = Vector3.MoveTowards(TransformDogeRun.position, target, step);
        TransformDogeRun.rotation = Quaternion.Euler(0, 0, rotationZ);
        if (TransformDogeRun.position == target)
        {
            SetState(next);
        }
    }

    /// <summary>
    /// Half a circle at the line speed, turning from rotationZ to rotationZ + 180.
    /// </summary>
    private void RunCircle(Vector3 center, float radius, float rotationZ, float step, DogeRunStateNow next)
    {
        Angle = Math.Min(Angle + step / Radius, Mathf.PI);
        TransformDogeRun.position = center + new Vector3(Mathf.Cos(Angle) * radius, Mathf.Sin(Angle) * radius);
        TransformDogeRun.rotation = Quaternion.Euler(0, 0, rotationZ + Angle * 180f / Mathf.PI);
        if (Angle >= Mathf.PI)
        {
            SetState(next);
        }
    }

    /// <summary>
    /// The first pay during s5_WaitToGetMoney ends that step and shows the recall step on the pet.
    /// </summary>
    private void Pay()
    {
        long money = Profit();
        if (SingletonMono<FootPrintGroup>.Instance.IsAdd10Per())
        {
            money = (long)Math.Round(money * MULTIPLE_Bonus);
        }
        SingletonMono<ValueSystem>.Instance.Money += money;

        var v2 = UIPosition.WorldToUI(SingletonMono<UISystem>.Instance.RectTransformGetMoneyUIGroup, TransformDogeRun.position);
        Instantiate(PrefabGetMoneyUI).GetComponent<GetMoneyUI>().SetData(money, v2);

        if (Singleton<PlayerDataSystem>.Instance.CurrStep == eToturialStep.s5_WaitToGetMoney)
        {
            GameSystem.Tutorial.FinishStep(eToturialStep.s5_WaitToGetMoney);
        }
        // The recall step shows on the pet once, also for a runner restored at that step.
        if (Singleton<PlayerDataSystem>.Instance.CurrStep == eToturialStep.s6_RecallDog && TutorialShow != null)
        {
            TutorialShow();
            TutorialShow = null;
        }
    }

    /// <summary>
    /// Recalled: stops, leaves GameSystem (which refreshes money per second), gives its colour back
    /// and is destroyed.
    /// </summary>
    public void MoveOut()
    {
        SingletonMono<UpdateSystem>.Instance.RemoveMono(this);
        SingletonMono<GameSystem>.Instance.UnRegister(this);
        SingletonMono<GameSystem>.Instance.PutTrailColor(TrailColor);
        Destroy(gameObject);
    }
}
