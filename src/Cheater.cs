/*
 * A debug money button: Start subscribes ClickCheaterMoney to clicks on the assigned image object,
 * and each click adds 10^18 to ValueSystem's Money.
 */
using UnityEngine;

public class Cheater : MonoBehaviour
{
    [SerializeField]
    private GameObject GameObjectImageCheaterMoney;

    // Start is called before the first frame update
    void Start()
    {
        EventTriggerListener.Get(GameObjectImageCheaterMoney).onClick += ClickCheaterMoney;
    }

    private void ClickCheaterMoney(GameObject gameObjectClick)
    {
        SingletonMono<ValueSystem>.Instance.Money += 1000000000000000000;
    }
}
