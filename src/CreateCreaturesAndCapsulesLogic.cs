/*
 * Creates capsules and cats in player data and shows them in the scene when the active region
 * allows it. Data is always written first. Scene objects appear only when visible, and objects
 * made during a region change are picked up later by ChangeRegionLogic.SetActiveRegion.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateCreaturesAndCapsulesLogic
{
	private CatController catController;
	private CapsuleController capsuleController;

	public CreateCreaturesAndCapsulesLogic(CatController catController, CapsuleController capsuleController)
	{
		this.catController = catController;
		this.capsuleController = capsuleController;
	}

	public bool CanCreateCapsule()
	{
		// Capsules and region-0 cats share one limit: creation is allowed while their sum is below
		// 16.
		return PlayerData.PlayerResourcesData.GetCountCapsules + PlayerData.PlayerResourcesData.GetCountCatsByRegion(0) <
		       Constants.MaxNumberOfObjectsInRegion;
	}

	public void CreateNewCapsule()
	{
		CapsuleItem capsuleItem = new CapsuleItem
		{
			Index = PlayerData.PlayerProgressData.GetNextIndexCapsule, 
			Position = (Vector3)CatsLifeZone.GetRandomVector2
		};
		PlayerData.PlayerResourcesData.AddNewCapsule(capsuleItem);

		// Off region 0, or mid-switch, the capsule is only stored. LoadCreatedCapsules shows it on
		// the next entry to region 0.
		if (PlayerData.ActualRegion == 0 && !GameController.Instance.IsChangingRegion)
		{
			capsuleController.SendCapsule(capsuleItem.Index, capsuleItem.Position, true);
		}
	}

	public void LoadCreatedCapsules()
	{
		List<CapsuleItem> badCapsules = new List<CapsuleItem>();
		var capsulesArr = PlayerData.PlayerResourcesData.GetCapsulesArray();
		foreach (var tempCapsule in capsulesArr)
		{
			CapsuleItem capsuleItem = tempCapsule;
			// Capsules saved without a position get a random one. Each is fetched through
			// GetCapsule with true and then added again, so the new position is stored.
			var isNew = capsuleItem.Position == null;
			capsuleItem.Position = isNew ? (Vector3)CatsLifeZone.GetRandomVector2 : (Vector3)capsuleItem.Position;

			if (isNew)
			{
				badCapsules.Add(capsuleItem);
			}

			capsuleController.SendCapsule(capsuleItem.Index, capsuleItem.Position, false);
		}

		for (int i = 0; i < badCapsules.Count; i++)
		{
			PlayerData.PlayerResourcesData.GetCapsule(badCapsules[i].Index, true);
			PlayerData.PlayerResourcesData.AddNewCapsule(badCapsules[i]);
		}
	}

	public void CreateCatFromCapsule(int indexCapsule)
	{
		CapsuleItem capsuleItem = PlayerData.PlayerResourcesData.GetCapsule(indexCapsule);
		if (capsuleItem.Equals(default(CapsuleItem)))
		{
			return;
		}

		// Every capsule opens into a level-0 cat at the capsule's position.
		int idNewCat = 0;
		CreateCat(idNewCat, capsuleItem.Position, false);
	}

	public void CreateCat(int idNewCat, Vector3 position, bool willShowLight)
	{
		var newCatItem = new CatItem()
		{
			Id = idNewCat,
			IdRegion = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idNewCat).IdRegion,
			Position = position,
			IsShowedLight = !willShowLight
		};

		PlayerData.PlayerResourcesData.AddNewCat(newCatItem);

		// During a region change the cat is only saved. It appears when ShowCatAtRegion runs for
		// its region.
		if (!GameController.Instance.IsChangingRegion)
			catController.ShowCat(newCatItem, false);
	}
}
