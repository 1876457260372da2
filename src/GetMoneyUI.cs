using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The "+money" pop-up: shown in UISystem's money group, rises and is destroyed after ShowTime.
/// </summary>
public class GetMoneyUI : MonoBehaviour
{
    [SerializeField]
    private Text TextMoney;
    private const float RiseHeight = 100f;
    private const float ShowTime = 1f;

    public void SetData(long money, Vector2 uiPosition)
    {
        var rectTransformThis = GetComponent<RectTransform>();
        rectTransformThis.SetParent(SingletonMono<UISystem>.Instance.RectTransformGetMoneyUIGroup, false);
        rectTransformThis.anchoredPosition = uiPosition;
        TextMoney.text = "+" + UsefullMethod.MoneyString4Digit(money);
        rectTransformThis.DOAnchorPosY(uiPosition.y + RiseHeight, ShowTime).OnComplete(() => Destroy(gameObject));
    }
}
