/*
 * Drives the row of age items from one 1-based value: every item up to that value is opened, the
 * item equal to it is selected, and the progress line fills in proportion. OnValidate reruns the
 * refresh with openedAge so that inspector edits show at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class AgeScrollManager : MonoBehaviour
{
    #region fields

    [SerializeField]
    [Range(1, 5)]
    private int openedAge = 0;

    [SerializeField]
    private AgeScrollItem[] items;
    private int index;


    [SerializeField]
    private Image progressLine;
    #endregion

    #region fields

    [SerializeField]
    private Sprite[] iconsOfAges = new Sprite[5];

    #endregion

    #region public methods

    public void RefreshCreatureScroll(int value = -1)
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetNewItem(iconsOfAges[i], i + 1 <= value, i + 1 == value);
        }
        index = value;

        // With 5 items and value 3, the fill is (3-1)/4 = 0.5; value 1 leaves the line empty.
        progressLine.fillAmount = (value - 1) / (float)(items.Length - 1);
    }

    public int GetIndex
    {
        get
        {
            return index;
        }
    }

    #endregion

    private void OnValidate()
    {
        RefreshCreatureScroll(openedAge);
    }
}
