/*
 * A money label with a currency icon. The SetValue overloads set the text and a color that
 * defaults to white, and SetMoneyType picks the coin or diamond sprite. The static
 * GetLerpTextTween counts several labels between start and end values in one tween, and
 * DataForAnimateValues holds each label with its range.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[ExecuteInEditMode]
public class MoneyVisual : MonoBehaviour
{
    /// <summary>
    /// Groups thousands with a space, e.g. 1234567 becomes "1 234 567".
    /// </summary>
    private static readonly System.Globalization.NumberFormatInfo SpaceGroupFormat =
        new System.Globalization.NumberFormatInfo { NumberGroupSeparator = " " };

    [SerializeField]
    private Sprite coinSprite;
    [SerializeField]
    private Sprite diamondSprite;
    [SerializeField]
    private Image icoMoney;
    [SerializeField]
    private Text valueMoney;

    public void SetColorText(Color color)
    {
        valueMoney.color = color;
    }

    public void SetValue(string value, Color? colorText = null)
    {
        valueMoney.text = value;
        // A null color resets the text to white, so callers who want to keep a color must pass it.
        valueMoney.color = !colorText.HasValue ? Color.white : colorText.Value;
    }

    public void SetValue(int value, Color? colorText = null)
    {
        valueMoney.text = value.ToString("#,0", SpaceGroupFormat);
        valueMoney.color = !colorText.HasValue ? Color.white : colorText.Value;
    }

    public void SetMoneyType(TypeMoney typeMoney, bool showIco = true)
    {
        icoMoney.sprite = GetNeedSprite(typeMoney);
        // Unknown currency types get a null sprite; showIco false keeps the sprite but makes it
        // transparent.
        icoMoney.color = icoMoney.color.SetAlpha(!showIco ? 0 : 1);
    }

    private Sprite GetNeedSprite(TypeMoney typeGoods)
    {
        switch (typeGoods)
        {
            case TypeMoney.Diamond:
                return diamondSprite;
            case TypeMoney.Coin:
                return coinSprite;
            default:
                return null;
        }
    }


    /// <summary>
    /// One DOVirtual float from 0 to 1 over time; each step lerps and floors every entry, e.g. 100
    /// to 0 at 0.25 shows 75. The label's own color is passed back so counting does not reset it to
    /// white, and a null stepMethod becomes a no-op.
    /// </summary>
    public static Tween GetLerpTextTween(float time, List<DataForAnimateValues> data, Action<float> stepMethod = null)
    {
        var localStepMethod = stepMethod ?? (value => { });

        return DOVirtual.Float(0, 1, time, value =>
        {
            localStepMethod(value);

            for (int i = 0; i < data.Count; i++)
            {
                data[i].moneyVisual.SetValue(Mathf.FloorToInt(Mathf.Lerp(data[i].ValueFrom, data[i].ValueTo, value)), data[i].moneyVisual.valueMoney.color);
            }
        });
    }
}



/// <summary>
/// ValueTo defaults to 0, so an entry built with one value counts down to zero.
/// </summary>
public struct DataForAnimateValues
{
    public MoneyVisual moneyVisual;
    public float ValueFrom;
    public float ValueTo;

    public DataForAnimateValues(MoneyVisual visual, float valueFrom, float valueTo = 0)
    {
        moneyVisual = visual;

        ValueFrom = valueFrom;
        ValueTo = valueTo;
    }
}
