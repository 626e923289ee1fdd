/*
 * Refreshes the creature strip for the player's current universe from a 1-based progress value,
 * marking each item opened, selected or locked and filling a progress line.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreatureScrollManager : MonoBehaviour
{
    #region fields

    [SerializeField]
    [Range(1, 25)]
    private int openedCreatures = 0;

    [SerializeField]
    private CreatureScrollItem[] items;

    private int index;

    [SerializeField]
    private Image progressLine;

    #endregion

    #region public methods

    public void RefreshCreatureScroll(int value = -1)
    {
        int universe = PlayerData.PlayerProgressData != null ? PlayerData.PlayerProgressData.GetActualUniverse : 0;
        CatDBItem[] cats = CatsAndUniversesDB.GetAllCatInfos(universe);

        // A value of -1 means the count is read from player progress, clamped to 1..25.
        if(value == -1)
        {
            value = Mathf.Clamp(PlayerData.PlayerProgressData.GetCountOpenedCats(), 1, 25);
        }

        for (int i = 0; i < items.Length; i++)
        {
            bool isOpenedItem = i + 1 <= value;
            // Items form groups of six; once value moves past a group, the earlier groups turn
            // locked unless value is 25. For value 8, (8-1)/6 = 1, so items 0 to 5 are locked,
            // items 6 and 7 are opened, and item 7 is selected.
            if (i / 6 < (value - 1) / 6 && value < 25)
            {
                isOpenedItem = false;
            }

            items[i].SetNewItem(cats[i].CatSprite, isOpenedItem, i + 1 == value);
        }
        index = value;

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
        RefreshCreatureScroll(openedCreatures);
    }
}
