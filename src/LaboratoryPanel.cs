/*
 * Holds the laboratory's wiki and hat-shop buttons. Init enables the wiki button only once the x2
 * effect tutorial is passed. Refresh records in WasAttention whether the wiki button shows an
 * attention mark for cat types not yet seen in the wiki.
 */
using GuiScripts;
using UnityEngine;

public class LaboratoryPanel : MonoBehaviour
{
   [SerializeField]
   private ButtonInLaboratory wikiButton;
   [SerializeField]
   private ButtonInLaboratory hatShopButton;

   public bool WasAttention { get; private set; }

   public void Init()
   {

      wikiButton.SetActivityOfButton(PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed((int)TypeTutorialScenario.X2EffectTutorialIsPassed));
      
   }

   public void Refresh()
   {
      // Reset before OR-ing so a stale true does not survive a refresh.
      WasAttention = false;

      WasAttention |= wikiButton.SetAttention(PlayerData.PlayerProgressData.AreThereAnyNotShowedTypeCatInWiki());
   }
}
