/*
 * A wiki list popup that creates one button per cat of the current universe, marks which are
 * opened and shows an opened-count label. Each button gets PressYes as its callback. As in the
 * upgrades list, the scroll offset is kept in a static field between openings.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class WikiPopup : FallAnimationPopup {

    static float lastYPositionOfScrollPanel;

    [Header("Settings of popup window")]
    [SerializeField] private GameObject wikiCatButtonPrefab;
    [SerializeField] private Transform parentForCatButtons;
    [SerializeField] private Text openText;

    private RectTransform scrollPanel;

    protected override void Init() {
        base.Init();
        scrollPanel = parentForCatButtons.GetComponent<RectTransform>();
        scrollPanel.anchoredPosition = scrollPanel.anchoredPosition.SetY(lastYPositionOfScrollPanel);
        var cats = CatsAndUniversesDB.GetAllCatInfos(PlayerData.PlayerProgressData.GetActualUniverse);
        int openedCats = Mathf.Clamp(PlayerData.PlayerProgressData.GetCountOpenedCats(), 0, cats.Length);
        for (int i = 0; i < cats.Length; i++) {
            Transform buttonTransform = Instantiate(wikiCatButtonPrefab, parentForCatButtons).transform;
            buttonTransform.localScale = Vector3.one;
            WikiCatButtonScript catButton = buttonTransform.GetComponent<WikiCatButtonScript>();
            // The button receives its index, its opened state from index order, and PressYes as
            // its press action.
            catButton.Init(i, i < openedCats, PressYes);
            // Shows, for example, the translated "open" word followed by "5/20". It is rewritten
            // with the same value on each pass.
            openText.text = string.Format("{0} {1}/{2}", Localizator.Translate("open"), openedCats, cats.Length);
        }
        // Opening the list counts as seeing new entries, so the flag is cleared.
        WikiDetailPopup.HasNew = false;
    }

    public override void Close() {
        base.Close();
        // Saved after closing so the next Init restores this scroll offset.
        lastYPositionOfScrollPanel = scrollPanel.anchoredPosition.y;
    }

    public void PressSettings() {
        GuiController.Instance.OpenSettingsPopup();
    }
}
