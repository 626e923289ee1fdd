/*
 * Pools four kinds of effect objects: coins, diamonds, flying coins and info texts. Each kind has
 * a pair of lists, one holding idle instances and one holding handed-out ones. Init stores this
 * component in the static reference that the static getters use. It then prewarms ten instances of
 * each kind except diamonds, which get three. A getter creates one more instance when its idle
 * list is empty. Each object reports that it has finished through a callback or event wired at
 * creation, and the handler hides it and moves it back to the idle list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoneyObjectsPool : MonoBehaviour {

    private static MoneyObjectsPool current;

    [SerializeField] private Transform moneyParent;
    [SerializeField] private GameObject coinPrefab;
    [SerializeField] private GameObject diamondPrefab;
    [SerializeField] private Transform flyingCoinParent;
    [SerializeField] private GameObject flyingCoinPrefab;
    [SerializeField] private GameObject textInfoPrefab;

    /// <summary>
    /// Each idle list holds deactivated instances ready to hand out. The matching active list holds
    /// those handed out and not yet returned.
    /// </summary>
    private readonly List<CoinObjectScript> poolCoinObjects = new List<CoinObjectScript>();
    private readonly List<CoinObjectScript> activeCoinObjects = new List<CoinObjectScript>();
    private readonly List<DiamondObjectScript> poolDiamondObjects = new List<DiamondObjectScript>();
    private readonly List<DiamondObjectScript> activeDiamondObjects = new List<DiamondObjectScript>();
    private readonly List<FlyingObjectScript> poolFlyingCoinObjects = new List<FlyingObjectScript>();
    private readonly List<FlyingObjectScript> activeFlyingCoinObjects = new List<FlyingObjectScript>();
    private readonly List<TextObjectScript> poolTextInfoObjects = new List<TextObjectScript>();
    private readonly List<TextObjectScript> activeTextInfoObjects = new List<TextObjectScript>();

    public void Init() {
        current = this;
        for (int i = 0; i < 10; i++) {
            CreateCoin();
            CreateFlyingCoin();
            CreateTextInfo();
        }
        for (int i = 0; i < 3; i++)
            CreateDiamond();
    }

    public static CoinObjectScript GetCoinObject() {
        return current.GetCoin();
    }

    public static DiamondObjectScript GetDiamondObject() {
        return current.GetDiamond();
    }

    public static FlyingObjectScript GetFlyingCoinObject() {
        return current.GetFlyingCoin();
    }

    public static TextObjectScript GetTextInfoObject() {
        return current.GetTextInfo();
    }

    /// <summary>
    /// The object's Init runs before the callback is wired and the object is hidden, so each new
    /// instance starts idle and inactive.
    /// </summary>
    private void CreateCoin() {
        CoinObjectScript tempObject = Instantiate(coinPrefab, moneyParent).GetComponent<CoinObjectScript>();
        tempObject.Init();
        tempObject.CoinShowedAction = CoinShowedHandler;
        tempObject.gameObject.SetActive(false);
        poolCoinObjects.Add(tempObject);
    }

    /// <summary>
    /// Pops the last idle coin, which avoids shifting the list, and activates it before returning
    /// it.
    /// </summary>
    private CoinObjectScript GetCoin() {
        if (poolCoinObjects.Count == 0)
            CreateCoin();

        CoinObjectScript coin = poolCoinObjects[poolCoinObjects.Count - 1];
        poolCoinObjects.RemoveAt(poolCoinObjects.Count - 1);

        coin.gameObject.SetActive(true);
        activeCoinObjects.Add(coin);

        return coin;
    }

    /// <summary>
    /// Runs when a coin signals through CoinShowedAction that its display has ended. Add does not
    /// check for duplicates, so a second signal for the same coin would list it twice as idle.
    /// </summary>
    private void CoinShowedHandler(CoinObjectScript coin) {
        coin.gameObject.SetActive(false);
        activeCoinObjects.Remove(coin);
        poolCoinObjects.Add(coin);
    }

    private void CreateDiamond() {
        DiamondObjectScript tempObject = Instantiate(diamondPrefab, moneyParent).GetComponent<DiamondObjectScript>();
        tempObject.Init();
        tempObject.DiamondShowedAction = DiamondShowedHandler;
        tempObject.gameObject.SetActive(false);
        poolDiamondObjects.Add(tempObject);
    }

    private DiamondObjectScript GetDiamond() {
        if (poolDiamondObjects.Count == 0)
            CreateDiamond();

        DiamondObjectScript diamond = poolDiamondObjects[poolDiamondObjects.Count - 1];
        poolDiamondObjects.RemoveAt(poolDiamondObjects.Count - 1);

        diamond.gameObject.SetActive(true);
        activeDiamondObjects.Add(diamond);

        return diamond;
    }

    private void DiamondShowedHandler(DiamondObjectScript diamond) {
        diamond.gameObject.SetActive(false);
        activeDiamondObjects.Remove(diamond);
        poolDiamondObjects.Add(diamond);
    }

    /// <summary>
    /// Subscribes with += to FlyingIsFinishedEvent, whereas coins and diamonds assign their
    /// callback field. No Init is called on this type.
    /// </summary>
    private void CreateFlyingCoin() {
        FlyingObjectScript tempObject = Instantiate(flyingCoinPrefab, flyingCoinParent).GetComponent<FlyingObjectScript>();
        tempObject.FlyingIsFinishedEvent += FlyingCoinShowedHandler;
        tempObject.gameObject.SetActive(false);
        poolFlyingCoinObjects.Add(tempObject);
    }

    /// <summary>
    /// Unlike the other getters, this one leaves the active state unchanged, so an instance taken
    /// from the idle list is still inactive when it is returned.
    /// </summary>
    private FlyingObjectScript GetFlyingCoin() {
        if (poolFlyingCoinObjects.Count == 0)
            CreateFlyingCoin();

        FlyingObjectScript flyingCoin = poolFlyingCoinObjects[poolFlyingCoinObjects.Count - 1];
        poolFlyingCoinObjects.RemoveAt(poolFlyingCoinObjects.Count - 1);
        activeFlyingCoinObjects.Add(flyingCoin);

        return flyingCoin;
    }

    private void FlyingCoinShowedHandler(FlyingObjectScript flyingCoin) {
        flyingCoin.gameObject.SetActive(false);
        activeFlyingCoinObjects.Remove(flyingCoin);
        poolFlyingCoinObjects.Add(flyingCoin);
    }

    /// <summary>
    /// Info texts are parented under the same transform as flying coins, not under the money
    /// parent.
    /// </summary>
    private void CreateTextInfo() {
        TextObjectScript tempObject = Instantiate(textInfoPrefab, flyingCoinParent).GetComponent<TextObjectScript>();
        tempObject.Init();
        tempObject.TextShowedAction += TextInfoShowedHandler;
        tempObject.gameObject.SetActive(false);
        poolTextInfoObjects.Add(tempObject);
    }

    private TextObjectScript GetTextInfo() {
        if (poolTextInfoObjects.Count == 0)
            CreateTextInfo();

        // Takes the first idle entry rather than the last, so texts are reused in the order they
        // were returned. Remove shifts the remaining entries down.
        TextObjectScript textObject = poolTextInfoObjects[0];
        poolTextInfoObjects.Remove(textObject);
        activeTextInfoObjects.Add(textObject);

        textObject.gameObject.SetActive(true);

        return textObject;
    }

    private void TextInfoShowedHandler(TextObjectScript textInfo) {
        textInfo.gameObject.SetActive(false);
        activeTextInfoObjects.Remove(textInfo);
        poolTextInfoObjects.Add(textInfo);
    }
}
