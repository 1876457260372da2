using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pet in the shop list: sprite, name and price, and a buy button that works once the pet is
/// unlocked and the money covers the price.
/// </summary>
public class ShopElement : MonoBehaviour
{
    [SerializeField] Image ImageDoge;
    [SerializeField] Text TextName;
    [SerializeField] Text TextCost;
    [SerializeField] Button ButtonBuy;
    [SerializeField] GameObject GameObjectLock;

    string ID;
    long Cost;

    bool IsUnlock
    {
        // ShopUnlock names the pet whose level the best pet must reach, e.g. the newest pet on
        // sale is four levels below the best one.
        get
        {
            DogeTable doge = TableStation.Load<DogeTable>();
            return doge.Level(Singleton<PlayerDataSystem>.Instance.GetMaxDogeID()) >= doge.Level(doge.ShopUnlock(ID));
        }
    }

    bool IsLackMoney { get { return SingletonMono<ValueSystem>.Instance.Money < Cost; } }

    void Start()
    {
        EventTriggerListener.Get(ButtonBuy.gameObject).onClick += ClickBuy;
    }

    public void SetData(string id)
    {
        ID = id;
        // Named after its pet so that each entry can be told apart.
        gameObject.name = id;
        ImageDoge.sprite = ResourceStation.LoadAsset<Sprite>(eSourceDirectory.DogeSprite, TableStation.Load<DogeTable>().Name(id));
        TextName.text = TableStation.Load<DogeTable>().LocalName(id);
        CostUpdate();
    }

    /// <summary>
    /// Refreshes the lock and the button on each open; the button follows the money until
    /// RemoveListener.
    /// </summary>
    public void Show()
    {
        CostUpdate();
        GameObjectLock.SetActive(!IsUnlock);
        SingletonMono<ValueSystem>.Instance.AddEventMoneyOnChange(CheckCanBuy);
    }

    public void RemoveListener()
    {
        SingletonMono<ValueSystem>.Instance.RemoveEventMoneyOnChange(CheckCanBuy);
    }

    public void CostUpdate()
    {
        // The float cost is truncated to whole money, as UISystem does.
        Cost = (long)Singleton<PlayerDataSystem>.Instance.GetNewCost(ID);
        TextCost.text = UsefullMethod.MoneyString4Digit(Cost);
        CheckCanBuy();
    }

    void CheckCanBuy()
    {
        ButtonBuy.interactable = IsUnlock && !IsLackMoney;
    }

    void ClickBuy(GameObject gameObjectClick)
    {
        // Clicks come through EventTriggerListener, not Button.onClick, so the checks are repeated.
        if (!IsUnlock || IsLackMoney)
        {
            return;
        }
        if (SingletonMono<PlaceSystem>.Instance.IsFull())
        {
            UIStation.Canvas<PopupNoSpace>().Show();
            return;
        }

        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ShopMoneyBuy);
        SingletonMono<ValueSystem>.Instance.Money -= Cost;
        Singleton<PlayerDataSystem>.Instance.AddDogeBuyStatesTime(ID);
        CostUpdate();
        if (ID == TableStation.Load<DogeTable>().Level1Doge(SingletonMono<GameSystem>.Instance.NowStage))
        {
            SingletonMono<UISystem>.Instance.CheckBuyDoge1();
        }

        if (TableStation.Load<DogeTable>().IsNoNext(ID))
        {
            SingletonMono<CloneSystem>.Instance.CloneDogeNoBox(ID);
        }
        else
        {
            UIStation.Canvas<TipsAdsUpgrade>().Show(ID, AfterAdsUpgrade);
        }
    }

    /// <summary>
    /// TipsAdsUpgrade's answer: the next form after a watched ad, the bought pet when closed.
    /// </summary>
    void AfterAdsUpgrade(string id, bool isUpgrade)
    {
        SingletonMono<CloneSystem>.Instance.CloneDogeNoBox(isUpgrade ? TableStation.Load<DogeTable>().Next(id) : id);
    }
}
