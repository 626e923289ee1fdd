/*
 * Checks saving and loading: leaving the game schedules a reminder and a relaunch restores the
 * same field, leaving during the tutorial writes nothing, the saved data keeps every kind of
 * record, and vector text parses back under a comma-decimal culture. The tests share the
 * game-start and relaunch helpers of their base class, and the two local helpers turn the current
 * creatures and capsules into text so a state can be compared before and after a relaunch.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SaveTests : GameTest
{
	[Fact]
	public void LeavingSavesAndRemindsAndTheNextStartLoadsThatSave()
	{
		// 50 minutes away fill the field with capsules, so none falls at the next start.
		StartReturningPlayer(3000);
		GameHost.RunFrames(1f);
		// Opening the one capsule puts a single creature of id 0 on the field, which the later
		// check on cats relies on.
		Find<MainGameController>().GetComponentsInChildren<Capsule>()[0].OnPointerClick(new PointerEventData());
		GameHost.RunFrames(1f);
		// Pausing twice still leaves only reminder id 0 scheduled, so a repeated pause does not
		// add a second reminder.
		EngineHost.SendApplicationPause(true);
		EngineHost.SendApplicationPause(true);
		Assert.Equal(new[] { 0 }, LocalNotification.ScheduledIds);
		Assert.StartsWith("0 in 3600 s", LocalNotification.Sent[0]);
		// Resuming clears the scheduled reminders again.
		EngineHost.SendApplicationPause(false);
		Assert.Empty(LocalNotification.ScheduledIds);

		var cats = Cats();
		var capsules = Capsules();
		Assert.Equal("0", cats);
		// The creature and capsule texts are captured before exit, so the relaunch must rebuild
		// exactly the same ids and indices in the same order.
		GameHost.Exit();
		Relaunch();
		Assert.Equal(cats, Cats());
		Assert.Equal(capsules, Capsules());
	}

	[Fact]
	public void LeavingDuringTheTutorialSavesNothingAndSetsNoReminder()
	{
		StartNewPlayer();
		Assert.True(TutorialController.Instance.IsTutorialActive());
		GameHost.Exit();
		// Nothing is stored under the "Data" key and no reminder is sent while the tutorial is
		// still running.
		Assert.False(SaveController.HasSaveGame("Data"));
		Assert.Empty(LocalNotification.Sent);
	}

	[Fact]
	public void SaveDataRoundTripKeepsCreaturesCapsulesTimersAndMoney()
	{
		SaveReturningPlayer(0, () =>
		{
			// Everything set inside this callback goes into the save that the test then reads
			// straight back through the "Data" key.
			var r = PlayerData.PlayerResourcesData;
			r.AddNewCat(new CatItem { Id = 7, IdRegion = 1, Position = new MyVector3(1, 2, 3), UniqueId = 9 });
			r.AddNewCapsule(new CapsuleItem { Index = 4, Position = new MyVector3(-1, 0.5f, 0) });
			r.AddMoney(1234.5, TypeMoney.Coin);
			r.AddMoney(40, TypeMoney.Diamond);
			r.NoAds = true;
			var t = TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.DoubleCoinsTimer, 600);
			// Progress 0.25 with the pause set at time 0 freezes the timer, so reading it at any
			// later time still gives 0.25.
			t.SetCurrentProgress(0.25f, 0);
			t.SetPause(true, 0);
		});
		var save = SaveController.LoadPrefData<SaveData>("Data");
		var cat = Assert.Single(save.ResourcesData.Cats);
		Assert.Equal((7, 1, 9, 2f), (cat.Id, cat.IdRegion, cat.UniqueId, cat.Position.y));
		var capsule = Assert.Single(save.ResourcesData.Capsules);
		Assert.Equal((4, 0.5f), (capsule.Index, capsule.Position.y));
		// A new player starts with 5 diamonds, so adding 40 gives the 45 checked here, while coins
		// keep their fractional half.
		Assert.Equal((1234.5, 45ul, true), (save.ResourcesData.Money, save.ResourcesData.Diamonds, save.ResourcesData.NoAds));
		var timer = Assert.Single(save.TimersData.Timers);
		Assert.Equal(TypeTimer.DoubleCoinsTimer, timer.TypeTimer);
		// A time of 1e9 seconds is far past the timer's length, yet the paused timer still reports
		// 0.25.
		Assert.Equal(0.25f, timer.GetProgress(1e9));
		// One save was written, so the counter reads 1.
		Assert.Equal(1u, save.SaveCount);
		// Loading a key that was never written gives null rather than an empty record.
		Assert.Null(SaveController.LoadPrefData<SaveData>("Other"));
	}

	[Fact]
	public void PositionsWrittenAsTextReadBackInACommaDecimalCulture()
	{
		var culture = CultureInfo.CurrentCulture;
		// The cloned culture differs from the invariant one only in its decimal separator, so a
		// vector written with "," must still read back.
		var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		CultureInfo.CurrentCulture = comma;
		try
		{
			string text = new MyVector3(1.5f, -2.25f, 3f).ToString();
			Assert.True(MyVector3.TryParse(text));
			var v = MyVector3.Parse(text);
			Assert.Equal((1.5f, -2.25f, 3f), (v.x, v.y, v.z));
		}
		finally
		{
			// The culture is restored in finally, so a failed assertion cannot leave the comma
			// culture in place for later tests.
			CultureInfo.CurrentCulture = culture;
		}
	}

	/// <summary>
	/// Joins the creature ids with spaces, so two states can be compared as plain strings.
	/// </summary>
	private static string Cats() => string.Join(" ", PlayerData.PlayerResourcesData.GetCats().Select(c => c.Id));

	private static string Capsules() => string.Join(" ", PlayerData.PlayerResourcesData.GetCapsulesArray().Select(c => c.Index));
}
