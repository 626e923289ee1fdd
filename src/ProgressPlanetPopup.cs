/*
 * A popup that shows overall cat-opening progress as a two-decimal percentage and a filled bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressPlanetPopup : FallAnimationPopup {

    [SerializeField] private ProgressBar progress;
    [SerializeField] private Text progressText;

    protected override void Init() {
        base.Init();

        float progressValue = GameHelper.GetFakeAmountProgressOpenedCat();
        // A value of 0.4567 shows as "45.67%", while the bar receives the raw 0.4567.
        progressText.text = string.Format("{0:0.00}%", progressValue * 100);
        progress.SetFillAmount(progressValue);
    }

}
