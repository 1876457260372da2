/*
 * A clickable bonus rabbit that runs a looping track and pays money when tapped. Start registers
 * it with UpdateSystem and enters LineUp. UpdateDo advances the current RabbitState, ages the
 * rabbit and counter-rotates its light. ActiveRabbit shows it with a fresh reward, and
 * OnPointerDown pays that reward per tap. InactiveRabbit hides it after ten seconds of updates or
 * on the fifth tap.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DragonBones;

public class Rabbit : MonoBehaviour, IUpdateMono, IPointerDownHandler
{
    public RabbitStateNow NowState;
    public Transform TransformRabbit;
    public UnityArmatureComponent UnityArmatureComponentRabbit;
    [SerializeField]
    private GameObject PrefabParticleRabbitMoney;
    [SerializeField]
    private GameObject PrefabParticleRabbitMoneyLast;
    [SerializeField]
    private AnimationCurve AnimationCurveDoScale;
    [SerializeField]
    private RectTransform RectTransformGetMoneyGroup;
    [SerializeField]
    private GameObject PrefabGetMoneyUI;
    [SerializeField]
    private Transform TransformRabbitLight;
    [SerializeField]
    private GameObject PrefabShowSmoke;
    /// <summary>
    /// Holds the current movement state. Start must build it before the first SetState or UpdateDo,
    /// since both call into it.
    /// </summary>
    private RabbitStateContext RabbitStateContext;
    /// <summary>
    /// Taps since the last show or hide; the fifth one hides the rabbit.
    /// </summary>
    private int ClickTimes;
    /// <summary>
    /// Reward per tap, set when the rabbit is shown and zeroed when it is hidden.
    /// </summary>
    private long AddMoney;
    /// <summary>
    /// Seconds of UpdateDo calls since the last show or hide, compared with AppearTime.
    /// </summary>
    private float AppearTimer;
    private const float AppearTime = 10;
    /// <summary>
    /// World units per second on the straight legs; the circle states also derive their angular
    /// speed from it.
    /// </summary>
    public float Speed = 10;

    // Start is called before the first frame update
    void Start()
    {
        SingletonMono<UpdateSystem>.Instance.AddUpdateMono(this);

        // The context is built first because SetState hands the new state to it; the rabbit then
        // starts on the LineUp leg.
        RabbitStateContext = new RabbitStateContext();
        SetState(RabbitStateNow.LineUp);
    }

    public void FixedUpdateDo()
    {
    }

    public void UpdateDo()
    {
        RabbitStateContext.StateUpdate();
        MathAppearTime();
        // Cancels the rabbit's tilt on the light: with the rabbit at z 30°, the light's local z
        // becomes -30°.
        TransformRabbitLight.localRotation = Quaternion.Euler(0, 0, TransformRabbit.rotation.eulerAngles.z * -1);
    }

    public void LateUpdateDo()
    {

    }

    public bool IsEnable()
    {
        return enabled && gameObject.activeSelf;
    }

    private void MathAppearTime()
    {
        // Adds frame time, so the rabbit hides on its own after ten seconds of updates.
        AppearTimer += Time.deltaTime;
        if (AppearTimer >= AppearTime)
        {
            InactiveRabbit();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.AddMoney);
        // Pays the reward fixed in ActiveRabbit, then spawns floating UI at the point
        // UIPosition.WorldToUI maps from the rabbit inside RectTransformGetMoneyGroup.
        SingletonMono<ValueSystem>.Instance.Money += AddMoney;

        var v2 = UIPosition.WorldToUI(RectTransformGetMoneyGroup, TransformRabbit.position);
        GameObject gameObjectUI = Instantiate(PrefabGetMoneyUI);
        gameObjectUI.GetComponent<GetMoneyUI>().SetData(AddMoney, v2);

        // Taps one to four spawn the normal particle. The fifth spawns the final particle and
        // hides the rabbit, which also resets the count.
        ClickTimes++;
        if (ClickTimes >= 5)
        {
            Instantiate(PrefabParticleRabbitMoneyLast, TransformRabbit.position, Quaternion.identity);
            InactiveRabbit();
        }
        else
        {
            Instantiate(PrefabParticleRabbitMoney, TransformRabbit.position, Quaternion.identity);
        }
    }

    public void SetState(RabbitStateNow rabbitStateNow)
    {
        // Each call builds a new state object, so per-state fields such as a circle's Angle start
        // fresh. A value outside the five cases leaves the state unchanged.
        switch (rabbitStateNow)
        {
            case RabbitStateNow.Idle:
                RabbitStateContext.SetState(new RabbitStateIdle(this));
                break;
            case RabbitStateNow.LineUp:
                RabbitStateContext.SetState(new RabbitStateLineUp(this));
                break;
            case RabbitStateNow.CircleUp:
                RabbitStateContext.SetState(new RabbitStateCircleUp(this));
                break;
            case RabbitStateNow.LineDown:
                RabbitStateContext.SetState(new RabbitStateLineDown(this));
                break;
            case RabbitStateNow.CircleDown:
                RabbitStateContext.SetState(new RabbitStateCircleDown(this));
                break;
        }
    }

    public void ActiveRabbit()
    {
        ClickTimes = 0;
        AppearTimer = 0;

        // The exponent is capped at 60 so the reward fits in a long: 2^60 times at most 4 is 2^62,
        // below long.MaxValue. For example, level 10 gives 1024 times a random 1 to 4, about 1024
        // to 4096.
        var level = SingletonMono<ValueSystem>.Instance.Level;
        if (level >= 60)
        {
            level = 60;
        }
        AddMoney = (long)(Mathf.Pow(2, level) * UnityEngine.Random.Range(1f, 4f));
        // The movement state and position are not reset, so the rabbit resumes its track where it
        // was hidden.
        gameObject.SetActive(true);
        UnityArmatureComponentRabbit.animation.Play("run");
        Instantiate(PrefabShowSmoke, TransformRabbit.position, Quaternion.identity);
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.RabbitActive);
    }

    private void InactiveRabbit()
    {
        // Clears the counters and the reward; the smoke then spawns at the last position after
        // deactivation.
        ClickTimes = 0;
        AppearTimer = 0;
        AddMoney = 0;
        UnityArmatureComponentRabbit.animation.Stop();
        gameObject.SetActive(false);
        Instantiate(PrefabShowSmoke, TransformRabbit.position, Quaternion.identity);
    }
}
