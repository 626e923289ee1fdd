/*
 * Sequences a region switch. StartChangeRegionHandler blocks the main canvas and hides cats, and
 * capsules too when leaving region 0. CompliteProcessOfChangingRegion then clears the flag,
 * rebuilds the new region's cats and capsules through SetActiveRegion, unblocks input unless a
 * tutorial runs, and invokes the finish callback. IsChangingRegion is what makes other code hold
 * off showing new objects mid-switch.
 */
using System;
using UnityEngine;

public class ChangeRegionLogic
{
	private CatController catController;
	private CapsuleController capsuleController;
	private Action onFinishChangeRegionAction;
	private CreateCreaturesAndCapsulesLogic createCreaturesAndCapsulesLogic;
	
	public bool IsChangingRegion;

	public ChangeRegionLogic(CatController catController, CapsuleController capsuleController, CreateCreaturesAndCapsulesLogic createCreaturesAndCapsulesLogic, Action onFinishChangeRegionAction)
	{
		this.catController = catController;
		this.capsuleController = capsuleController;
		this.createCreaturesAndCapsulesLogic = createCreaturesAndCapsulesLogic;
		this.onFinishChangeRegionAction = onFinishChangeRegionAction;
	}
	
	public void StartChangeRegionHandler(int idNewRegion)
	{
		GuiController.Instance.SetBlockOfMainCanvas(true, false);
		IsChangingRegion = true;
		catController.HideAllCat(0.4f);
		// Capsules exist only in region 0, so they are hidden only when leaving it.
		if (PlayerData.ActualRegion == 0)
		{
			capsuleController.HideCapsules(0.5f);
		}
	}
	
	public void SetActiveRegion(int idNewRegion)
	{
		ShowCatAtRegion(idNewRegion);
		
		// Capsules are created again only on entering region 0.
		if (idNewRegion == 0)
		{
			createCreaturesAndCapsulesLogic.LoadCreatedCapsules();
		}

		GameController.Instance.StartShowLightings();
	}
	
	public void CompliteProcessOfChangingRegion()
	{
		IsChangingRegion = false;
		SetActiveRegion(PlayerData.ActualRegion);
		GuiController.Instance.MainGameWindow.RefreshRegionButtons();
		if (!TutorialController.Instance.IsTutorialActive())
		{
			GuiController.Instance.SetBlockOfMainCanvas(false, true);
		}
		onFinishChangeRegionAction?.Invoke();
		if (PlayerData.ActualRegion != 0)
		{
			// On the first visit to region 1, shown by its attention flag, region 0 is topped up
			// with capsules to 15 objects. For example, 6 cats and 4 capsules give 5 new capsules.
			if (PlayerData.ActualRegion == 1 && GuiController.Instance.MainGameWindow.GetRegionButtonsController.GetRegionButtons()[PlayerData.ActualRegion].IsAttentionActive)
			{
				int numCats = PlayerData.PlayerResourcesData.GetCountCatsByRegion(0) + PlayerData.PlayerResourcesData.GetCountCapsules;
				numCats = 15 - numCats;
				if (numCats > 0)
				{
					for (int i = 0; i < numCats; i++)
					{
						createCreaturesAndCapsulesLogic.CreateNewCapsule();
					}
				}
			}
			// Clears the attention flag for every non-zero region after its first visit.
			GuiController.Instance.MainGameWindow.GetRegionButtonsController.GetRegionButtons()[PlayerData.ActualRegion].SetActiveAttention(false);
		}

	}
	
	private void ShowCatAtRegion(int region)
	{
		CatItem[] catItemArr = PlayerData.PlayerResourcesData.GetCatsInRegion(region);
		foreach (var catItem in catItemArr)
		{
			// Cats saved without a position get one now. A universe's last cat goes to the zone
			// centre and others to a random point.
			if (catItem.Position == null)
			{
				var isMergingWithLast = CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, catItem.Id));
				catItem.Position = (Vector3) (isMergingWithLast ? CatsLifeZone.GetCenterOfZone : CatsLifeZone.GetRandomVector2);
			}
			catController.ShowCat(catItem, false);
		}
	}
}
