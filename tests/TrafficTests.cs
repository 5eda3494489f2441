/*
 * Runs gameplay components through simulated frames. The scene holds a Game object with
 * sc_patches, which collects car and police points, and sc_player, which the zone sale writes to.
 * Make<T> places an object with its extra components and adds T last, and Prefab gives inactive
 * templates whose clones are then looked up by name. Trigger and collision handlers are called
 * with SendMessage, and the tests step time between calls to see effects that depend on it.
 */
using UnityEngine;
using Xunit;

/// <summary>Traffic, drawbridge, rocket and shock wave, sparks, zone sale.</summary>
public class TrafficTests
{
	sc_patches patches;

	public TrafficTests()
	{
		Engine.Reset();
		patches = Scene.Make("Game", Vector3.zero, null, typeof(sc_patches), typeof(sc_player)).GetComponent<sc_patches>();
	}

	static T Make<T>(float x, float y, float z, params System.Type[] more) where T : Component
	{
		GameObject g = Scene.Make(typeof(T).Name, new Vector3(x, y, z), null, more);
		// T is added after the other components.
		return (T)g.AddComponent(typeof(T));
	}

	static GameObject Prefab(string name, params System.Type[] components)
	{
		GameObject g = Scene.Make(name, Vector3.zero, null, components);
		g.SetActive(false);
		return g;
	}

	[Fact]
	public void PointsRegisterAfterTheirDelaysAndABotDrivesThemBlinkingOnTurns()
	{
		// Heading 125, then a right turn to about 200: the angle to the next point passes 180.
		sc_police_point[] p = { Make<sc_police_point>(0, 0, 0), Make<sc_police_point>(37, 0, -26), Make<sc_police_point>(22, 0, -68) };
		p[0].near_point = new[] { p[1].transform };
		p[1].near_point = new[] { p[2].transform, p[0].transform };
		sc_boat_point[] b = { Make<sc_boat_point>(500, 0, 0), Make<sc_boat_point>(500, 0, 50) };
		b[0].transform.eulerAngles = new Vector3(0, 90, 0);
		b[0].near_point = new[] { b[1].transform };
		sc_SwivelControll car = Make<sc_SwivelControll>(0, 0, 0, typeof(sc_vehicle), typeof(sc_vehicle_bot));
		car.transform.eulerAngles = new Vector3(0, 125, 0);
		GameObject right = Scene.Make("right", Vector3.zero, car.transform), left = Scene.Make("left", Vector3.zero, car.transform);
		car.rightLights = new[] { right };
		car.leftLights = new[] { left };
		Engine.Step(0.1f);
		// The points are not registered after one 0.1 step, only after the further steps.
		Assert.Empty(patches.point_car);
		Scene.Steps(2);
		foreach (sc_police_point i in p) Assert.Same(i.point, patches.point_car[i.point.index]);
		foreach (sc_boat_point i in b) Assert.Same(i.point, patches.point_car[i.point.index]);
		// near_point transforms become indices in the same order, and the boat flag and y rotation
		// are copied from the boat point.
		Assert.Equal(new[] { p[2].point.index, p[0].point.index }, p[1].point.near_point);
		Assert.Equal(new[] { b[1].point.index }, b[0].point.near_point);
		Assert.Equal(new[] { p[0].point, p[1].point, p[2].point }, patches.point_police);
		Assert.True(b[0].point.boat && !p[0].point.boat);
		Assert.Equal(90, b[0].point._rotation.y, 3);

		// p[1] leads on to p[2] only when Random picks it; make that certain.
		p[1].point.near_point.RemoveAt(1);
		bool lit_straight = false, right_on_turn = false, left_lit = false;
		// 60 steps of 0.1 make 6 seconds. The car must show no blinker while going straight for
		// the first 5 seconds and the right one during the turn, and never the left one.
		for (int i = 0; i < 60; i++)
		{
			Engine.Step(0.1f);
			if (Time.time < 5) lit_straight |= right.activeSelf; else right_on_turn |= right.activeSelf;
			left_lit |= left.activeSelf;
		}
		Assert.False(lit_straight || left_lit);
		Assert.True(right_on_turn);
		Assert.Same(p[2].point, car.GetComponent<sc_vehicle_bot>().next_point);
		Assert.InRange(car.transform.position.z, -99, -31);
	}

	[Fact]
	public void BridgeRisesAtLightOneAndLowersAtLightTwoWithItsSound()
	{
		sc_bridge bridge = Make<sc_bridge>(0, 0, 0, typeof(sc_trafic_light), typeof(AudioSource));
		bridge.traffic = bridge.GetComponent<sc_trafic_light>();
		bridge.sound = bridge.GetComponent<AudioSource>();
		bridge.bridge = Scene.Make("deck", Vector3.zero, bridge.transform).transform;
		Scene.Steps(99);
		// The deck stays down and silent before the light changes.
		Assert.Equal(0, bridge.bridge.localPosition.y);
		Assert.False(bridge.sound.isPlaying);
		Scene.Steps(90);
		Assert.Equal(1, bridge.traffic.num);
		// At light 1 the deck has risen to 15 and the sound plays. At light 2 it is back at 0, and
		// it stays down at light 0.
		Assert.Equal(15, bridge.bridge.localPosition.y, 3);
		Assert.True(bridge.sound.isPlaying);
		Scene.Steps(100);
		Assert.Equal(2, bridge.traffic.num);
		Assert.Equal(0, bridge.bridge.localPosition.y, 3);
		Scene.Steps(100);
		Assert.Equal(0, bridge.traffic.num);
		Assert.Equal(0, bridge.bridge.localPosition.y, 3);
	}

	sc_rocket Rocket(float y, string blast)
	{
		sc_rocket r = Make<sc_rocket>(0, y, 0, typeof(SphereCollider));
		r.explosion = Prefab(blast);
		r.shockWave = Prefab("wave", typeof(sc_shockWave));
		return r;
	}

	[Fact]
	public void RocketExplodesOnARayHitPastEntriesOrOnItsFuseAndItsWaveLivesOneAndAHalfSeconds()
	{
		sc_rocket hit = Rocket(0, "explosion"), fuse = Rocket(100, "blast");
		// The tagged entry collider in the rocket's path is passed over. The hit rocket explodes
		// at z 100, before reaching the box at z 150.
		Make<BoxCollider>(0, 0, 40).tag = "entry";
		Make<BoxCollider>(0, 0, 150);
		Scene.Steps(10);
		Assert.True(hit);
		Assert.Null(GameObject.Find("explosion(Clone)"));
		Engine.Step(0.1f);
		Assert.False(hit);
		Assert.Equal(100, GameObject.Find("explosion(Clone)").transform.position.z, 1);
		GameObject wave = GameObject.Find("wave(Clone)");
		Scene.Steps(8);
		// The fuse rocket, at y 100 with nothing in its path, lasts two steps longer and explodes
		// at z 200. The first wave outlives it.
		Assert.True(fuse && wave);
		Scene.Steps(2);
		Assert.False(fuse);
		Assert.Equal(200, GameObject.Find("blast(Clone)").transform.position.z, 1);
		Scene.Steps(4);
		Assert.True(wave);
		Scene.Steps(2);
		Assert.False(wave);
	}

	static sc_vehicle Car(out Collider body)
	{
		sc_vehicle car = Make<sc_vehicle>(0, 0, 0);
		car.engine = true;
		body = Scene.Make("body", Vector3.zero, car.transform, typeof(BoxCollider)).GetComponent<Collider>();
		return car;
	}

	static sc_man Soldier()
	{
		return Make<sc_man>(0, 0, 0, typeof(BoxCollider), typeof(Animator), typeof(sc_bot), typeof(sc_band));
	}

	static void KnockedDown(sc_man man)
	{
		// Knocked down means the Animator's "tank" is 1 and both sc_bot and sc_band are disabled.
		Assert.Equal(1, man.GetComponent<Animator>().GetInteger("tank"));
		Assert.False(man.GetComponent<sc_bot>().enabled || man.GetComponent<sc_band>().enabled);
	}

	[Fact]
	public void RocketAndWaveTriggersWreckVehiclesAndKnockMenDownPassingEntries()
	{
		sc_rocket a = Rocket(100, "explosion"), b = Rocket(200, "explosion");
		Collider body1, body2, entry = Make<BoxCollider>(9, 0, 0);
		entry.tag = "entry";
		sc_vehicle car1 = Car(out body1), car2 = Car(out body2);
		sc_man man1 = Soldier(), man2 = Soldier();
		Engine.Step(0.1f);
		// An entry trigger leaves the rocket flying, while a vehicle's child body wrecks that
		// vehicle: death, health 0 and engine off.
		a.SendMessage("OnTriggerEnter", entry);
		Engine.Step(0.1f);
		Assert.True(a);
		a.SendMessage("OnTriggerEnter", body1);
		Engine.Step(0.1f);
		Assert.False(a);
		Assert.True(car1.death && car1.health == 0 && !car1.engine);
		sc_shockWave wave = GameObject.Find("wave(Clone)").GetComponent<sc_shockWave>();
		// The wave also ignores the entry, knocks man1 down and is destroyed by the next step.
		wave.SendMessage("OnTriggerEnter", entry);
		wave.SendMessage("OnTriggerEnter", man1.collider);
		Engine.Step(0.1f);
		Assert.False(wave);
		KnockedDown(man1);
		b.SendMessage("OnTriggerEnter", man2.collider);
		Engine.Step(0.1f);
		Assert.False(b);
		KnockedDown(man2);
		wave = GameObject.Find("wave(Clone)").GetComponent<sc_shockWave>();
		// The second wave wrecks car2 within the same call, with no step needed.
		wave.SendMessage("OnTriggerEnter", body2);
		Assert.True(car2.death && car2.health == 0 && !car2.engine);
		// Both knocked-down men are still there after 46 steps, and man1 is gone three steps
		// later.
		Scene.Steps(46);
		Assert.True(man1 && man2);
		Scene.Steps(3);
		Assert.False(man1);
	}

	[Fact]
	public void SparksStartOnHardHitsWithNonMenFollowContactsAndStopOnExit()
	{
		SparksSinglton fx = Make<SparksSinglton>(0, 0, 0);
		fx.sparks = Scene.Make("sparks", Vector3.zero, fx.transform).transform;
		fx.sparks.gameObject.SetActive(false);
		sc_SparksFriction car = Make<sc_SparksFriction>(0, 0, 0, typeof(Rigidbody));
		// At speed 5 the first hit makes no sparks, while at 20 it does.
		car.SparksSpeed = 5;
		car.transform.eulerAngles = new Vector3(0, 90, 0);
		GameObject man = Scene.Make("man", Vector3.zero);
		man.tag = "man";
		Collision wall = new Collision { collider = Make<BoxCollider>(3, 0, 0), contacts = new[] { new ContactPoint { point = Vector3.one }, new ContactPoint { point = new Vector3(2, 1, 0) } } };
		Collision limb = new Collision { collider = Scene.Make("arm", Vector3.zero, man.transform, typeof(BoxCollider)).GetComponent<Collider>() };
		car.rigidbody.velocity = new Vector3(0, 0, 5);
		Engine.Step(0.1f);
		car.SendMessage("OnCollisionEnter", wall);
		Assert.False(fx.sparks.gameObject.activeSelf);
		car.rigidbody.velocity = new Vector3(0, 0, 20);
		Engine.Step(0.1f);
		// The collider belongs to a child of an object tagged "man", so it makes no sparks.
		car.SendMessage("OnCollisionEnter", limb);
		Assert.False(fx.sparks.gameObject.activeSelf);
		car.SendMessage("OnCollisionEnter", wall);
		car.SendMessage("OnCollisionStay", wall);
		Assert.True(fx.sparks.gameObject.activeSelf);
		// Staying contact moves the sparks to the last contact point. Their y rotation is 270, the
		// reverse of the car's 90 heading, and exit hides them.
		Assert.Equal(new Vector3(2, 1, 0), fx.sparks.position);
		Assert.Equal(270, fx.sparks.eulerAngles.y, 2);
		car.SendMessage("OnCollisionExit", wall);
		Assert.False(fx.sparks.gameObject.activeSelf);
	}

	[Fact]
	public void ZoneSaleServesAPlayerOnFootWhileTheTraderIsHome()
	{
		ZoneSailing zone = Make<ZoneSailing>(0, 0, 0);
		zone.TraderHotdogs = Scene.Make("trader", new Vector3(10, 0, 10));
		zone.ButtonSail = Make<Button>(0, 0, 0);
		zone.ButtonSail.gameObject.SetActive(false);
		zone.CostZone = 500;
		zone.CorruptCop = true;
		sc_man man = Make<sc_man>(0, 0, 0, typeof(BoxCollider));
		man.player = true;
		sc_player player = patches.GetComponent<sc_player>();
		Engine.Step(0.1f);
		// A man whose vehicle is set is refused.
		man.vehicle = zone.transform;
		zone.SendMessage("OnTriggerEnter", man.collider);
		man.vehicle = null;
		// With the trader 1.5 from its start the sale is refused. At (10.9, 0, 9.1), about 1.27
		// away, the trader counts as home and the player gets the cost and the CorruptCop flag.
		zone.TraderHotdogs.transform.position = new Vector3(11.5f, 0, 10);
		zone.SendMessage("OnTriggerEnter", man.collider);
		Assert.Equal(0, player.CostZone);
		Assert.False(player.CorruptCop || zone.ButtonSail.gameObject.activeSelf);
		zone.TraderHotdogs.transform.position = new Vector3(10.9f, 0, 9.1f);
		zone.SendMessage("OnTriggerEnter", man.collider);
		Assert.Equal(500, player.CostZone);
		Assert.True(player.CorruptCop && zone.ButtonSail.gameObject.activeSelf);
		// Leaving the zone clears the cost and hides the button.
		zone.SendMessage("OnTriggerExit", man.collider);
		Assert.Equal(0, player.CostZone);
		Assert.False(zone.ButtonSail.gameObject.activeSelf);
	}
}
