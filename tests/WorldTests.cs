/*
 * Tests for world objects: each builds a small scene with Scene.Make, moves time with Engine.Step
 * or Scene.Steps, and checks the result. The constructor builds a shared player: an sc_player
 * whose player field points at a man flagged as the player. Each test then adds its own objects.
 * Trigger and damage events are delivered with SendMessage, passing a man's collider, instead of
 * waiting for physics contacts.
 */
using UnityEngine;
using Xunit;

/// <summary>Pick-ups, money, teleport, hit area, destructible objects, timed hide, sc_test.</summary>
public class WorldTests
{
	sc_player player_sc;
	sc_man man;

	/// <summary>
	/// Engine.Reset runs before anything is made, so every test starts from an empty scene with
	/// just this player pair.
	/// </summary>
	public WorldTests()
	{
		Engine.Reset();
		player_sc = Scene.Make("Game", Vector3.zero, null, typeof(sc_player)).GetComponent<sc_player>();
		man = Man(true);
		player_sc.player = man.transform;
	}

	/// <summary>
	/// Every man gets a BoxCollider, so its collider can be passed to trigger messages; the flag
	/// decides whether it counts as the player or as a bot.
	/// </summary>
	static sc_man Man(bool player)
	{
		GameObject g = Scene.Make("man", Vector3.zero, null, typeof(BoxCollider), typeof(sc_man), typeof(sc_weapon));
		g.GetComponent<sc_man>().player = player;
		return g.GetComponent<sc_man>();
	}

	/// <summary>
	/// The pickup sits at x = 5, away from the man at the origin, so only an explicit
	/// OnTriggerEnter message hands it over. weapon_num 7 is the value the weapon test expects
	/// later.
	/// </summary>
	sc_object Pickup(object_type type)
	{
		sc_object pickup = Scene.Make("pickup", new Vector3(5, 0, 0), null, typeof(sc_object)).GetComponent<sc_object>();
		pickup.type = type;
		pickup.weapon_num = 7;
		pickup.sound = new AudioClip[4];
		pickup.@object = Scene.Make("model", Vector3.zero, pickup.transform).transform;
		return pickup;
	}

	[Fact]
	public void PickupsGiveAPlayerOnFootTheirGiftAndDisappear()
	{
		man.health = 10;
		sc_object[] pickups = { Pickup(object_type.armor), Pickup(object_type.health), Pickup(object_type.weapon), Pickup(object_type.parachute) };
		Engine.Step(1);
		// After one second of stepping, the model must have turned to 50 degrees about y.
		Assert.Equal(50, pickups[0].@object.eulerAngles.y, 2);
		foreach (sc_object p in pickups) p.SendMessage("OnTriggerEnter", man.collider);
		// This step comes after the trigger messages so the removals have taken effect before each
		// pickup is tested as false.
		Engine.Step(0.1f);
		Assert.Equal(500, man.armor);
		Assert.Equal(man.max_health, man.health);
		Assert.Equal(7, man.GetComponent<sc_weapon>().weapon_select);
		Assert.True(man.parachute);
		foreach (sc_object p in pickups) Assert.False(p);
	}

	[Fact]
	public void PickupsIgnoreBotsAndDrivers()
	{
		sc_object pickup = Pickup(object_type.armor);
		sc_man bot = Man(false);
		Engine.Step(0.1f);
		pickup.SendMessage("OnTriggerEnter", bot.collider);
		// Setting doing to sit_vehicle makes the player count as a driver.
		man.doing = "sit_vehicle";
		pickup.SendMessage("OnTriggerEnter", man.collider);
		Engine.Step(0.1f);
		Assert.True(pickup);
		Assert.Equal(0, bot.armor + man.armor);
	}

	[Fact]
	public void MoneyPaysThePlayerWithinOneMetreAndVanishesAfterTwentySeconds()
	{
		sc_money near = Scene.Make("money", new Vector3(0.5f, 0, 0), null, typeof(sc_money)).GetComponent<sc_money>();
		// At 30 metres this note is never in paying range, so it can only disappear by timing out.
		sc_money far = Scene.Make("money", new Vector3(30, 0, 0), null, typeof(sc_money)).GetComponent<sc_money>();
		Engine.Step(0.1f);
		Assert.InRange(player_sc.money, 100, 132);
		Assert.False(near);
		// Counting the earlier 0.1 step, 198 steps make 199 in all, just short of the 200 that
		// twenty seconds needs at a tenth each.
		Scene.Steps(198);
		Assert.True(far);
		Scene.Steps(2);
		Assert.False(far);
		Assert.InRange(player_sc.money, 100, 132);
	}

	[Fact]
	public void TeleportMovesAPlayerOnFootAndSwitchesItsObjects()
	{
		sc_teleport door = Scene.Make("door", Vector3.zero, null, typeof(sc_teleport)).GetComponent<sc_teleport>();
		door.point = Scene.Make("inside", new Vector3(40, 2, 9)).transform;
		door.point.eulerAngles = new Vector3(0, 90, 0);
		door.object_activate = Scene.Make("room", Vector3.zero).transform;
		door.object_activate.gameObject.SetActive(false);
		door.object_deactivate = Scene.Make("street", Vector3.zero).transform;
		sc_man bot = Man(false);
		// The bot goes first to show that bots stay where they are.
		door.SendMessage("OnTriggerEnter", bot.collider);
		Assert.Equal(Vector3.zero, bot.transform.position);
		door.SendMessage("OnTriggerEnter", man.collider);
		Assert.Equal(new Vector3(40, 2, 9), man.transform.position);
		Assert.Equal(90, man.transform.eulerAngles.y, 2);
		Assert.True(door.object_activate.gameObject.activeSelf);
		Assert.False(door.object_deactivate.gameObject.activeSelf);
	}

	[Fact]
	public void HitAreaShowsItsObjectsWhileThePlayerIsInside()
	{
		sc_hitarea area = Scene.Make("area", Vector3.zero, null, typeof(sc_hitarea)).GetComponent<sc_hitarea>();
		area.objects = new[] { Scene.Make("target", Vector3.zero).transform };
		area.objects[0].gameObject.SetActive(false);
		area.SendMessage("OnTriggerStay", Man(false).collider);
		Assert.False(area.objects[0].gameObject.activeSelf);
		area.SendMessage("OnTriggerStay", man.collider);
		Assert.True(area.objects[0].gameObject.activeSelf);
		area.SendMessage("OnTriggerExit", man.collider);
		Assert.False(area.objects[0].gameObject.activeSelf);
	}

	[Fact]
	public void DestructibleObjectSwapsInItsWreckAtZeroHealth()
	{
		sc_object_death box = Scene.Make("box", Vector3.zero, null, typeof(sc_object_death)).GetComponent<sc_object_death>();
		box.@object = Scene.Make("whole", Vector3.zero, box.transform).transform;
		box.object_death = Scene.Make("wreck", Vector3.zero, box.transform).transform;
		box.object_death.gameObject.SetActive(false);
		// 999 points leave the box whole, and one more brings it down to the zero health the test
		// name refers to.
		box.SendMessage("Damage", 999);
		Assert.True(box.@object.gameObject.activeSelf);
		box.SendMessage("Damage", 1);
		Assert.False(box.@object.gameObject.activeSelf);
		Assert.True(box.object_death.gameObject.activeSelf);
	}

	[Fact]
	public void ActiveFalseHidesItsObjectAfterOneSecond()
	{
		GameObject g = Scene.Make("flash", Vector3.zero, null, typeof(sc_active_false));
		// Nine steps fall short of one second and eleven pass it, which pins the hide time between
		// the two checks.
		Scene.Steps(9);
		Assert.True(g.activeSelf);
		Scene.Steps(2);
		Assert.False(g.activeSelf);
	}

	[Fact]
	public void TestScriptSetsPerdewOnStart()
	{
		GameObject g = Scene.Make("test", Vector3.zero, null, typeof(te), typeof(sc_test));
		Engine.Step(0.1f);
		Assert.True(g.GetComponent<te>().perdew);
	}
}
