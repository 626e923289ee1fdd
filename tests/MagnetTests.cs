using System.Linq;
using Xunit;

public class MagnetTests : GameTest
{
	// Each merge makes two creatures of a level one of the next: the count drops by one and the
	// sum of 2^level stays.
	private static (int, int) CountAndWeightInRegion0()
	{
		var cats = PlayerData.PlayerResourcesData.GetCatsInRegion(0);
		return (cats.Length, cats.Sum(c => 1 << c.Id));
	}

	[Fact]
	public void MagnetFromTheNoRoomPopupMergesThePairsAndAnAdGivesFiveMore()
	{
		StartReturningPlayer(0, () =>
		{
			for (int i = 0; i < 16; i++) PlayerData.PlayerResourcesData.AddNewCat(new CatItem());
		});
		GuiController.Instance.MainGameWindow.GetCapsuleProgress.OnClick(); // the full field's button
		GameHost.RunFrames(1f);
		Popup<NoRoomPopup>().PressMagnetoButton();
		GameHost.RunFrames(15f);
		Assert.Equal((8, 16), CountAndWeightInRegion0()); // 8 pairs merged
		Assert.Equal(2ul, PlayerData.PlayerResourcesData.Magnets);
		Assert.False(PlayerData.IsMagnetActivated);

		PlayerData.PlayerResourcesData.Magnets = 0;
		int pairs = PlayerData.PlayerResourcesData.GetCatsInRegion(0).GroupBy(c => c.Id).Sum(g => g.Count() / 2);
		GuiController.Instance.OpenNoRoomPopup(0, false);
		GameHost.RunFrames(1f);
		Popup<NoRoomPopup>().PressMagnetoButton();
		GameHost.RunFrames(1f);
		Popup<MagnetPopup>().PressYes();
		GameHost.RunFrames(8f);
		Assert.Equal((8 - pairs, 16), CountAndWeightInRegion0());
		Assert.Equal(4ul, PlayerData.PlayerResourcesData.Magnets);
	}
}
