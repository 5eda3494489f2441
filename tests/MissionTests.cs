/*
 * Drives mission chains through the engine's frame loop. Each test builds one object carrying
 * sc_game and sc_player, a player man, and one or more sc_missions chains whose "Mission_i"
 * children hold event lists. It then enters a chain's trigger and steps frames, checking spawned
 * objects, minimap markers, labels, one-shot sounds, money and saved progress. Play must run
 * before the first Enter, because the chain markers only appear on the eleventh step. Saved
 * progress is read under the chain's TypeMission followed by "mission".
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Mission chains, events, conditions, mission ends and authoring.</summary>
public class MissionTests
{
	/// <summary>
	/// These fields are rebuilt for every test in the constructor, after Engine.Reset.
	/// </summary>
	sc_game game;
	sc_player player_sc;
	sc_man player;
	Transform box;

	public MissionTests()
	{
		Engine.Reset();
		GameObject g = Scene.Make("Game", Vector3.zero, null, typeof(sc_game), typeof(sc_player));
		game = g.GetComponent<sc_game>();
		player_sc = g.GetComponent<sc_player>();
		player = Man(Vector3.zero);
		player.player = true;
		player_sc.player = player.transform;
		// This is a deactivated template. Each event made by Ev copies it once, which is why
		// c.objects grows by one per event run.
		box = Prefab(new GameObject("box").transform);
	}

	static Transform Pt(float x, float z) { return Scene.Make("point", new Vector3(x, 0, z)).transform; }
	/// <summary>
	/// Deactivating the source keeps the template itself out of play, while the serialiser stub
	/// activates every copy made from it.
	/// </summary>
	static Transform Prefab(Component c) { c.gameObject.SetActive(false); return c.transform; }
	static T Ui<T>() where T : Component { return new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>(); }
	/// <summary>
	/// Gives the clip of the object named "One shot audio", or null once no such object is left.
	/// </summary>
	static AudioClip Heard() { GameObject g = GameObject.Find("One shot audio"); return g ? g.GetComponent<AudioSource>().clip : null; }
	/// <summary>
	/// Throws NullReferenceException when the chain has no child of that name, since Find then
	/// gives null.
	/// </summary>
	static sc_mission Mission(sc_missions c, int i) { return c.transform.Find("Mission_" + i).GetComponent<sc_mission>(); }
	/// <summary>
	/// Eleven steps are used because the first test sees no chain markers after ten steps and both
	/// after one more.
	/// </summary>
	static void Play() { Scene.Steps(11); }

	static sc_man Man(Vector3 at)
	{
		return Scene.Make("man", at, null, typeof(CapsuleCollider), typeof(Rigidbody), typeof(sc_man), typeof(sc_bot), typeof(sc_weapon)).GetComponent<sc_man>();
	}

	static sc_vehicle Car(Vector3 at)
	{
		sc_vehicle v = Scene.Make("car", at, null, typeof(BoxCollider), typeof(Rigidbody), typeof(sc_vehicle), typeof(sc_vehicle_bot)).GetComponent<sc_vehicle>();
		v.place = new[] { Scene.Make("seat0", at, v.transform).transform, Scene.Make("seat1", at, v.transform).transform };
		v.sirena = Scene.Make("sirena", at, v.transform).transform;
		v.sirena.gameObject.SetActive(false);
		v.GetComponent<sc_vehicle_bot>().enabled = false;
		return v;
	}

	/// <summary>A chain with its screen controls and "Mission_i" children, each with its trigger at the chain.</summary>
	sc_missions Chain(int type, int missions, float x)
	{
		sc_missions c = Scene.Make("chain", new Vector3(x, 0, 0), null, typeof(sc_missions)).GetComponent<sc_missions>();
		c.TypeMission = type;
		// The first test reads this back as the chain marker's icon, 7.
		c.TypeMarkerMission = 7;
		c.player = player.transform;
		c._camera = Pt(0, 0);
		c.sound_mc = new AudioClip { length = 0.05f };
		c.sound_mf = new AudioClip { length = 0.05f };
		c.sound_timer = new AudioClip { length = 0.15f };
		c.label_timer = Ui<gui_label>(); c.label_0 = Ui<gui_label>(); c.label_1 = Ui<gui_label>(); c.label_2 = Ui<gui_label>(); c.label_3 = Ui<gui_label>();
		c.button_skip = Ui<gui_button2>(); c.button_no = Ui<gui_button2>(); c.button_restart = Ui<Button>(); c.button_skipChoise = Ui<Button>();
		c.Cam = new GameObject("camera"); c.playerInput = new GameObject("input");
		// Index 0 holds the texts for game.language 0 and index 1 those for language 1. Within
		// each pair, the first text is shown on complete and the second on fail, as the label_1
		// assertions read.
		c.text_mc = new[] { new ClassLanguage { language = new[] { "done", "failed" } }, new ClassLanguage { language = new[] { "fertig", "verloren" } } };
		for (int i = 0; i < missions; i++)
			Scene.Make("collider", c.transform.position, Scene.Make("Mission_" + i, c.transform.position, c.transform, typeof(sc_mission)).transform, typeof(BoxCollider), typeof(sc_trigger));
		// A lone chain lists only itself, and tests with two chains overwrite this so each chain
		// sees the other.
		c.MissionsList = new[] { c };
		return c;
	}

	/// <summary>An event that spawns one box far away (so each event run adds one object) with its conditions.
	/// Events are added before the first step: the serialiser fills their null parts before Start, as in Unity.</summary>
	ClassMission Ev(ClassNextEvent next = null, ClassNextEvent complete = null)
	{
		return new ClassMission { create = new ClassCreate { create_object = { new ClassObjectCreate { @object = box, point = Pt(0, -500) } } }, next_event = next, mission_complete = complete };
	}

	static void Enter(sc_missions c, Collider who)
	{
		// The message goes straight to the chain's mission_collider with the given collider, and
		// one 0.1 step lets the chain react.
		c.mission_collider.SendMessage("OnTriggerEnter", who);
		Engine.Step(0.1f);
	}

	[Fact]
	public void ChainShowsItsSavedMissionAndOnlyThePlayerStartsIt()
	{
		// Progress 1 is saved for chain type 1, so the side chain opens at Mission_1 rather than
		// Mission_0.
		PlayerPrefs.SetInt("1mission", 1);
		sc_missions side = Chain(1, 3, 50), story = Chain(0, 1, -50);
		side.MissionsList = story.MissionsList = new[] { side, story };
		for (int i = 0; i < 3; i++) Mission(side, i).@event.Add(Ev());
		Mission(story, 0).@event.Add(Ev());
		Scene.Steps(10);
		Assert.Empty(game.minimap_object);
		Engine.Step(0.1f);
		Assert.Equal(new[] { false, true, false }, side.transform.Cast<Transform>().Select(t => t.gameObject.activeSelf));
		Assert.Equal(new[] { side.mission_collider, story.mission_collider }, game.minimap_object.Select(m => m.target));
		Assert.Equal(7, game.minimap_object[0].icon);
		// A man who is not the player starts nothing.
		Enter(side, Man(new Vector3(50, 0, 0)).collider);
		Assert.Empty(side.objects);
		// The player seated in a car counts, so entering with the car's collider starts the
		// mission.
		sc_vehicle car = Car(new Vector3(50, 0, 0));
		player.SitVehicle(car.transform, car.place[0], false);
		Enter(side, car.collider);
		Assert.Single(side.objects);
		// While one chain runs, the other waits and every chain marker leaves the minimap, so
		// entering the story chain spawns nothing.
		Assert.True(story.misWait);
		Assert.Empty(game.minimap_object);
		Enter(story, car.collider);
		Assert.Empty(story.objects);
	}

	[Fact]
	public void EventSpawnsArmedMenCarsAndObjectsAndAppliesItsEdits()
	{
		sc_missions c = Chain(0, 1, 0);
		Transform man = Prefab(Man(Vector3.zero)), cop = Prefab(Man(Vector3.zero)), target = Pt(100, 0), spot = Pt(5, 5), flag = Pt(-20, 0);
		cop.GetComponent<sc_man>().cop = true;
		spot.eulerAngles = new Vector3(0, 90, 0);
		ClassMission e = Ev();
		e.draw_text = true;
		e.text = new[] { "go", "los" };
		e.create.create_car.Add(new ClassCarCreate { car = Prefab(Car(Vector3.zero)), point = Pt(10, 0), racer = true, health_bar = true, minimap_icon = MisMiniMapIcon.red_big });
		e.create.create_man.Add(new ClassManCreate { man = man, point = Pt(20, 0), weapon = MisWeapon.ak74, health = 50 });
		e.create.create_man.Add(new ClassManCreate { man = cop, point = Pt(30, 0), weapon = MisWeapon.pm });
		e.edit = new ClassEdit
		{
			player = new ClassPlayerEdit { team = 2, police = true, add_star = 2, damage = 10, set_position = spot },
			point = new ClassPointEdit { point = flag, set_position = target, minimap_icon = MisMiniMapIcon.green_arrow },
			car = { new ClassCarEdit { damage = 300, engine_start = true, go_to_target = true, target_point = target } },
			man = {
				new ClassManEdit { damage = 20, player_boss = true, player_is_enemy = true, go_to_target = true, run = true, target_point = spot },
				new ClassManEdit { man = 1, team = 3, sit_car = new ClassManSitCar { sit_car = true, engine_start = true, racer = true } } },
			@object = { new ClassObjectEdit { set_position = target, destroy = true } },
		};
		Mission(c, 0).@event.Add(e);
		game.language = 1;
		Play();
		Enter(c, player.collider);
		Engine.Step(0.1f);
		// Spawns come out cars first, then men, then objects, whatever order the lists were filled
		// in. Ev's box comes last even though its list was set first.
		Transform car = c.objects[0], bad = c.objects[1], good = c.objects[2], thing = c.objects[3];
		sc_vehicle v = car.GetComponent<sc_vehicle>();
		sc_vehicle_bot bot = car.GetComponent<sc_vehicle_bot>();
		Assert.Same(Mission(c, 0), car.GetComponent<sc_racer>().script_mission);
		Assert.True(v.health_bar && v.engine && v.sirena.gameObject.activeSelf && v.throttle == 1 && !v.dellete);
		Assert.Equal(700, v.health);
		Assert.True(bot.enabled && bot.go_to_target && bot.stop_on_target && bot.racer);
		Assert.Equal(target.position, bot.target_pos);
		// red_big shows as minimap icon 4, and green_arrow further down shows as icon 10.
		Assert.Contains(game.minimap_object, m => m.target == car && m.icon == 4);
		// Man edits pick a man by spawn index: the first edit (default man 0) hits the ak74 man,
		// and man = 1 hits the cop.
		sc_man m0 = bad.GetComponent<sc_man>(), m1 = good.GetComponent<sc_man>();
		Assert.Equal(new[] { 4, 3 }, new[] { m0.team, m1.team });
		// MisWeapon.ak74 shows as weapon_select 7 and pm as 40.
		Assert.Equal(new[] { 7, 40 }, new[] { m0.GetComponent<sc_weapon>().weapon_select, m1.GetComponent<sc_weapon>().weapon_select });
		// Health 30 is the man's 50 less the edit's damage of 20.
		Assert.Equal(30, m0.health);
		Assert.Same(player.transform, m0.GetComponent<sc_band>().boss);
		Assert.Same(player.transform, m0.enemy);
		Assert.True(m0.runing && m0.GetComponent<sc_bot>().enabled && m0.GetComponent<sc_bot>().doing == "run");
		Assert.Equal(spot.position, m0.GetComponent<sc_bot>().target_pos);
		Assert.Null(m1.GetComponent<sc_band>());
		Assert.Same(m1.transform, v.driver);
		Assert.Equal("sit_vehicle", m1.doing);
		Assert.Equal(target.position, thing.position);
		Assert.False(thing.gameObject.activeSelf);
		// From the player edit: team 2, add_star 2 read as wanted_score 300, and damage 10 leaves
		// health 90.
		Assert.Equal(new[] { 2, 300, 90 }, new[] { player.team, player.wanted_score, player.health });
		Assert.Equal(spot.position, player.transform.position);
		// spot was turned to yaw 90, and set_position carries that turn over along with the place.
		Assert.Equal(90, player.transform.eulerAngles.y, 2);
		Assert.Equal(target.position, flag.position);
		Assert.Contains(game.minimap_object, m => m.target == flag && m.icon == 10);
		// game.language 1 selects the second text, "los".
		Assert.Equal("los", c.label_0.text);
		// The text stays up through 47 more steps and is gone by step 51.
		Scene.Steps(47);
		Assert.True(c.label_0.gameObject.activeSelf);
		Scene.Steps(4);
		Assert.False(c.label_0.gameObject.activeSelf);
	}

	[Fact]
	public void DeathConditionsMoveOnAndMissionWideFailedEndsIt()
	{
		sc_missions c = Chain(0, 1, 0);
		sc_mission m = Mission(c, 0);
		Transform car = Prefab(Car(Vector3.zero));
		ClassEventDeath[] cars = { new ClassEventDeath { other_event = true }, new ClassEventDeath { other_event = true, @object = 1 } };
		ClassMission e0 = Ev(new ClassNextEvent { activate = true, man_death = { new ClassEventDeath() } });
		e0.create.create_man.Add(new ClassManCreate { man = Prefab(Man(Vector3.zero)), point = Pt(5, 0) });
		e0.create.create_car.Add(new ClassCarCreate { car = car, point = Pt(10, 0) });
		e0.create.create_car.Add(new ClassCarCreate { car = car, point = Pt(20, 0) });
		ClassMission e4 = Ev();
		e4.create.create_man.Add(new ClassManCreate { man = e0.create.create_man[0].man, point = Pt(5, 5) });
		m.@event.AddRange(new[] {
			e0,
			Ev(new ClassNextEvent { activate = true, only_one_car_condition = true, car_death = cars.ToList() }),
			Ev(new ClassNextEvent { activate = true, car_death = cars.ToList() }),
			Ev(new ClassNextEvent { activate = true, next_event = true }),
			e4 });
		m.mission_failed = new ClassNextEvent { activate = true, man_death = { new ClassEventDeath { other_event = true, @event = 4 } } };
		Play();
		Enter(c, player.collider);
		Engine.Step(0.1f);
		// There are four objects: the two cars (0, 1), the man (2) and e0's box (3).
		Assert.Equal(4, c.objects.Count);
		// e0 moves on when its own man 0 dies, and e1 adds a box, giving 5.
		c.objects[2].GetComponent<sc_man>().health = 0;
		Engine.Step(0.1f);
		Assert.Equal(5, c.objects.Count);
		// With only_one_car_condition set, e1 needs just one of e0's cars to die, so car 0 alone
		// moves on to e2, giving 6.
		c.objects[0].GetComponent<sc_vehicle>().Death();
		Scene.Steps(2);
		Assert.Equal(6, c.objects.Count);
		// e2 needs both cars, and car 0 is already dead, so car 1 ends it. e3 adds its box and,
		// because next_event is set, hands straight to e4, whose man and box make 9 objects with
		// the man at index 7.
		c.objects[1].GetComponent<sc_vehicle>().Death();
		Scene.Steps(2);
		Assert.Equal(9, c.objects.Count);
		// Killing e4's man meets the mission-wide failed condition (other_event, event 4). Every
		// spawn is removed, the fail sound plays and nothing is paid.
		c.objects[7].GetComponent<sc_man>().health = 0;
		Engine.Step(0.1f);
		Assert.Empty(c.objects);
		Assert.Same(c.sound_mf, Heard());
		Engine.Step(0.1f);
		Assert.Equal("failed", c.label_1.text);
		Assert.Equal(Color.red, c.label_1.gui_style.normal.textColor);
		Assert.Equal(0, player_sc.money);
	}

	[Fact]
	public void DistanceConditionsInNormalCollectAndByStepModesFillTheRacersRoute()
	{
		sc_missions c = Chain(0, 1, 0);
		sc_mission m = Mission(c, 0);
		m.money = 500;
		Transform a = Pt(20, 0), p0 = Pt(0, 40), p1 = Pt(40, 40), p2 = Pt(40, 80);
		// Local builder for distance conditions, where 3 is the radius each condition checks.
		ClassMisDistance To(MisDistance to, Transform point, int index = 0) { return new ClassMisDistance { to = to, point_to = point, to_index = index, distance = 3 }; }
		ClassMission e0 = Ev(new ClassNextEvent { activate = true, distance = { To(MisDistance.point, a) } });
		e0.create.create_car.Add(new ClassCarCreate { car = Prefab(Car(Vector3.zero)), point = Pt(-10, 0), racer = true });
		AudioClip ding = new AudioClip { length = 0.05f };
		ClassMission e1 = Ev(new ClassNextEvent { activate = true, type_distance = MisDistanceType.collect, collect_delete_minimap = true, collect_destroy_object = true, collect_audio = ding,
			distance = { To(MisDistance.@object, null, 1), To(MisDistance.@object, null, 2) } });
		e1.create.create_object.Add(new ClassObjectCreate { @object = box, point = Pt(20, 20), minimap_icon = MisMiniMapIcon.yellow_small });
		e1.create.create_object.Add(new ClassObjectCreate { @object = box, point = Pt(0, 20), minimap_icon = MisMiniMapIcon.yellow_small });
		ClassMission e2 = Ev(null, new ClassNextEvent { activate = true, type_distance = MisDistanceType.byStep, step_minimap_icon = MisMiniMapIcon.yellow_big, add_to_cars = true,
			distance = { To(MisDistance.point, p0), To(MisDistance.point, p1), To(MisDistance.point, p2) } });
		m.@event.AddRange(new[] { e0, e1, e2 });
		Play();
		Enter(c, player.collider);
		Engine.Step(0.1f);
		// These are e0's racer car (0) and its box (1).
		Assert.Equal(2, c.objects.Count);
		// The player now stands 1 unit from point a, inside the radius of 3, so e1 starts. Its
		// boxes take indices 2 (far), 3 (at 20,20) and 4 (at 0,20), and to_index 1 and 2 name the
		// last two.
		player.transform.position = new Vector3(19, 0, 0);
		Engine.Step(0.1f);
		Transform b1 = c.objects[3];
		player.transform.position = b1.position;
		Engine.Step(0.1f);
		Assert.Same(ding, Heard());
		// Collecting hides the box and drops its marker, because collect_destroy_object and
		// collect_delete_minimap are set.
		Assert.False(b1.gameObject.activeSelf);
		Assert.DoesNotContain(game.minimap_object, k => k.target == b1);
		player.transform.position = Vector3.zero;
		Scene.Steps(2);
		Assert.Null(Heard());
		// One collected box is not enough, so the count stays at 5 until the second is collected.
		Assert.Equal(5, c.objects.Count);
		player.transform.position = new Vector3(0, 0, 20);
		Scene.Steps(2);
		// With the second box collected, e2 adds its box (6), and add_to_cars hands its byStep
		// mission_complete route to the racer.
		Assert.Equal(6, c.objects.Count);
		Assert.Equal(new[] { p0, p1, p2 }, c.objects[0].GetComponent<sc_racer>().points);
		Assert.Equal(new[] { p0 }, game.minimap_object.Where(k => k.icon == 2).Select(k => k.target));
		// Only the current step, p0, is marked, with yellow_big as icon 2. p0 is turned toward p1,
		// which lies along +x from it, giving yaw 90.
		Assert.Equal(90, p0.eulerAngles.y, 2);
		// Reaching p2 before p1 is out of order and does not count. After this walk p0 and p1 are
		// done, and the marker stands on p2, which as the last step shows icon 6.
		foreach (Transform p in new[] { p0, p2, p1 })
		{
			player.transform.position = p.position;
			Engine.Step(0.1f);
		}
		Assert.Equal(new[] { p2 }, game.minimap_object.Where(k => k.icon == 6).Select(k => k.target));
		Assert.Equal(3, c.objects[0].GetComponent<sc_racer>().points.Count);
		// The mission pays its 500 only when the final step, p2, is reached.
		Assert.Equal(0, player_sc.money);
		player.transform.position = p2.position;
		Engine.Step(0.1f);
		Assert.Equal(500, player_sc.money);
	}

	[Fact]
	public void AFailedRaceReplaysWithItsRouteAndPlayerNotCarWaitsWhileHeSits()
	{
		sc_missions c = Chain(0, 1, 0);
		Transform p0 = Pt(0, 40);
		ClassMission e0 = Ev(new ClassNextEvent { activate = true, add_to_cars = true, distance = { new ClassMisDistance { to = MisDistance.point, point_to = p0, distance = 3, player_not_car = true } } });
		e0.create.create_car.Add(new ClassCarCreate { car = Prefab(Car(Vector3.zero)), point = Pt(-10, 0), racer = true });
		Mission(c, 0).@event.AddRange(new[] { e0, Ev() });
		// Test mode lets key M fail the running mission.
		c.test = true;
		Play();
		// On the second run after the failure, the racer again has only [p0], not the route twice.
		for (int i = 0; i < 2; i++)
		{
			Enter(c, player.collider);
			Engine.Step(0.1f);
			Assert.Equal(new[] { p0 }, c.objects[0].GetComponent<sc_racer>().points);
			if (i == 0) { Input.ReleaseKey(KeyCode.M); Engine.Step(0.1f); }
		}
		// Because of player_not_car, standing at p0 while seated in a car does not meet the
		// condition. The second event never spawns and the count stays at 2.
		sc_vehicle van = Car(p0.position);
		player.SitVehicle(van.transform, van.place[0], false);
		Scene.Steps(2);
		Assert.Equal(2, c.objects.Count);
	}

	[Fact]
	public void SitCarTimerAndDrugConditionsMoveOnAndMissionWideCompletePays()
	{
		sc_missions c = Chain(0, 1, 0);
		sc_mission m = Mission(c, 0);
		m.money = 800;
		ClassMission e0 = Ev(new ClassNextEvent { activate = true, sit_car = new ClassSitCar { player_activate = true } });
		// This failure timer belongs to e0, and the hidden label_timer once e1 starts shows that
		// it stopped.
		e0.mission_failed = new ClassNextEvent { activate = true, timer = 30, draw_timer = true };
		e0.create.create_car.Add(new ClassCarCreate { car = Prefab(Car(Vector3.zero)), point = Pt(3, 0) });
		e0.create.create_man.Add(new ClassManCreate { man = Prefab(Man(Vector3.zero)), point = Pt(7.1f, 0) });
		// e1 moves on when e0's man sits in e0's car, and e1's own edit sends him there, to place
		// 1.
		ClassMission e1 = Ev(new ClassNextEvent { activate = true, sit_car = new ClassSitCar { man_sit_car = { new ClassMSC { other_event = true, car_other_event = true } } } });
		e1.edit = new ClassEdit { man = { new ClassManEdit { other_event = true, go_to_car = new ClassManSitCar { sit_car = true, other_event = true, set_place = true, place = 1 } } } };
		m.@event.AddRange(new[] { e0, e1, Ev(new ClassNextEvent { activate = true, timer = 2, draw_timer = true }), Ev() });
		m.mission_complete = new ClassNextEvent { activate = true, drugs = true };
		// Three drug objects, each a child of its point, with an icon-3 marker on each point. The
		// drugs condition on mission_complete waits for all three to be destroyed.
		c.drugs = new sc_object_death[3];
		c.drug_points = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			c.drug_points[i] = Pt(i, 50);
			c.drugs[i] = Scene.Make("drug", Vector3.zero, c.drug_points[i], typeof(sc_object_death)).GetComponent<sc_object_death>();
			game.CreateMinimapObject(3, c.drug_points[i], Vector3.zero);
		}
		Play();
		Enter(c, player.collider);
		sc_vehicle car = c.objects[0].GetComponent<sc_vehicle>();
		sc_man man = c.objects[1].GetComponent<sc_man>();
		Engine.Step(0.1f);
		Assert.Equal(3, c.objects.Count);
		player.SitVehicle(car.transform, car.place[0], false);
		// Sitting in e0's car starts e1: 4 objects, and the failure timer is no longer shown.
		Scene.Steps(10);
		Assert.Equal(4, c.objects.Count);
		Assert.False(c.label_timer.enabled);
		Assert.Equal("go_to_vehicle", man.doing);
		Engine.Step(0.1f);
		Assert.Same(car.transform, man.vehicle);
		Assert.Same(car.place[1], man.transform.parent);
		Engine.Step(0.1f);
		Assert.Equal(5, c.objects.Count);
		// e2's two-second timer shows "0 : 2" and ticks with sound_timer, which is gone within
		// four steps and back at "0 : 1".
		Engine.Step(0.1f);
		Assert.True(c.label_timer.enabled);
		Assert.Equal("0 : 2", c.label_timer.text);
		Assert.Same(c.sound_timer, Heard());
		Scene.Steps(4);
		Assert.Null(Heard());
		Scene.Steps(6);
		Assert.Equal("0 : 1", c.label_timer.text);
		Assert.Same(c.sound_timer, Heard());
		// When the timer runs out, e3 spawns its box (6) and the timer label hides.
		Scene.Steps(10);
		Assert.Equal(6, c.objects.Count);
		Assert.False(c.label_timer.enabled);
		// One destroyed drug hides its point and drops its marker but does not end the mission.
		c.drugs[0].Damage(1000);
		Engine.Step(0.1f);
		Assert.False(c.drug_points[0].gameObject.activeSelf);
		Assert.Equal(2, game.minimap_object.Count(k => k.icon == 3));
		Assert.Equal(6, c.objects.Count);
		c.drugs[1].Damage(1000);
		c.drugs[2].Damage(1000);
		// The last two pay m.money, 800, and clear the spawns.
		Engine.Step(0.1f);
		Assert.Equal(800, player_sc.money);
		Assert.Empty(c.objects);
	}

	[Fact]
	public void CompletePaysSavesWrapsASideChainEndsAStoryAndReleasesWhatItSpawned()
	{
		// The side chain is saved at 1, the last of its two missions.
		PlayerPrefs.SetInt("1mission", 1);
		sc_missions side = Chain(1, 2, 0), story = Chain(0, 1, 100);
		side.MissionsList = story.MissionsList = new[] { side, story };
		ClassMission e = Ev(null, new ClassNextEvent { activate = true, next_event = true });
		e.create.create_car.Add(new ClassCarCreate { car = Prefab(Car(Vector3.zero)), point = Pt(5, 0), health_bar = true });
		e.create.create_man.Add(new ClassManCreate { man = Prefab(Man(Vector3.zero)), point = Pt(5, 0), weapon = MisWeapon.pm });
		e.edit = new ClassEdit { man = { new ClassManEdit { player_boss = true, sit_car = new ClassManSitCar { sit_car = true } } } };
		Mission(side, 0).@event.Add(Ev());
		// Mission_1's only event hands on at once, so the mission completes within the Enter step.
		Mission(side, 1).@event.Add(e);
		Mission(side, 1).money = 700;
		Mission(story, 0).@event.Add(Ev(new ClassNextEvent { activate = true, next_event = true }));
		Mission(story, 0).money = 300;
		Play();
		Enter(side, player.collider);
		Assert.Equal(700, player_sc.money);
		// Completing the last side mission wraps progress back to 0 and reactivates Mission_0.
		Assert.Equal(0, PlayerPrefs.GetInt("1mission"));
		Assert.Same(side.sound_mc, Heard());
		Assert.Equal(new[] { true, false }, side.transform.Cast<Transform>().Select(t => t.gameObject.activeSelf));
		Assert.Equal(new[] { side.mission_collider, story.mission_collider }, game.minimap_object.Select(k => k.target));
		// The spawns are released, not destroyed. The man and car remain, flagged dellete and cut
		// loose from their orders, seat and boss, while the far box is gone.
		sc_man man = GameObject.Find("man(Clone)").GetComponent<sc_man>();
		sc_vehicle car = GameObject.Find("car(Clone)").GetComponent<sc_vehicle>();
		Assert.True(man.dellete && man.doing == "" && man.transform.parent == null && man.GetComponent<sc_band>().boss == null);
		Assert.True(car.dellete && !car.health_bar && car.driver == null);
		Assert.Null(GameObject.Find("box(Clone)"));
		Engine.Step(0.1f);
		Assert.Equal("done", side.label_1.text);
		Assert.Equal(Color.green, side.label_1.gui_style.normal.textColor);
		Scene.Steps(47);
		Assert.True(side.label_1.gameObject.activeSelf);
		Scene.Steps(4);
		Assert.False(side.label_1.gameObject.activeSelf);
		// Leaving the side trigger comes first. The story chain then pays 700 + 300 = 1000, saves
		// progress 1, deactivates its only mission with no wrap, and drops its marker.
		side.mission_collider.SendMessage("OnTriggerExit", player.collider);
		Enter(story, player.collider);
		Scene.Steps(2);
		Assert.Equal(1000, player_sc.money);
		Assert.Equal(1, PlayerPrefs.GetInt("0mission"));
		Assert.False(story.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(new[] { side.mission_collider }, game.minimap_object.Select(k => k.target));
	}

	[Fact]
	public void RestartReArmsWithoutPayAndKeysFailAndComplete()
	{
		sc_missions c = Chain(1, 2, 0);
		Transform goal = Pt(50, 0);
		Mission(c, 0).money = 100;
		Mission(c, 0).@event.AddRange(new[] { Ev(new ClassNextEvent { activate = true, distance = { new ClassMisDistance { to = MisDistance.point, point_to = goal, distance = 3 } } }), Ev() });
		Mission(c, 1).@event.Add(Ev());
		Play();
		Enter(c, player.collider);
		c.mission_collider.SendMessage("OnTriggerExit", player.collider);
		// Restart stops the running mission: the spawns go, and reaching the goal afterwards
		// counts for nothing.
		c.button_restart.SendMessage("OnMouseDown");
		Engine.Step(0.1f);
		Assert.Empty(c.objects);
		player.transform.position = goal.position;
		Scene.Steps(2);
		Assert.Empty(c.objects);
		player.transform.position = Vector3.zero;
		Enter(c, player.collider);
		c.mission_collider.SendMessage("OnTriggerExit", player.collider);
		// The mission re-enters from scratch, so only the first event's box exists.
		Assert.Single(c.objects);
		player.transform.position = goal.position;
		Engine.Step(0.1f);
		Assert.Equal(2, c.objects.Count);
		// The keys work in test mode only, and only on a running mission.
		Input.ReleaseKey(KeyCode.M);
		Engine.Step(0.1f);
		Assert.Equal(2, c.objects.Count);
		c.test = true;
		Input.ReleaseKey(KeyCode.M);
		Engine.Step(0.1f);
		Assert.Same(c.sound_mf, Heard());
		Assert.Empty(c.objects);
		Assert.Equal(0, player_sc.money);
		Assert.Equal(0, PlayerPrefs.GetInt("1mission"));
		// N does nothing while no mission is running.
		Input.ReleaseKey(KeyCode.N);
		Engine.Step(0.1f);
		Assert.Equal(0, player_sc.money);
		Enter(c, player.collider);
		// N on a running mission completes it: money becomes 5000 although Mission_0's money is
		// 100, progress becomes 1 and Mission_1 turns active.
		Input.ReleaseKey(KeyCode.N);
		Engine.Step(0.1f);
		Assert.Equal(5000, player_sc.money);
		Assert.Equal(1, PlayerPrefs.GetInt("1mission"));
		Assert.True(c.transform.GetChild(1).gameObject.activeSelf);
	}

	[Fact]
	public void SkipThroughTheConfirmButtonsRestoresThePlayerFromATank()
	{
		PlayerPrefs.SetInt("1mission", 1);
		sc_missions c = Chain(1, 2, 0);
		Mission(c, 0).@event.Add(Ev());
		Mission(c, 1).@event.Add(Ev());
		// These active objects are found by these names, and the skip deactivates them.
		GameObject tank_cam = new GameObject("Main CameraTank"), tank_input = new GameObject("TankInputManager");
		foreach (Component b in new Component[] { c.button_skip, c.button_no, c.label_2, c.label_3 }) b.gameObject.SetActive(false);
		c.Cam.SetActive(false);
		c.playerInput.SetActive(false);
		Play();
		Enter(c, player.collider);
		// Puts the player into a tank-like state (parented, scaled, collider and script off,
		// kinematic, no gravity), each part of which the skip must undo.
		player.transform.parent = Pt(0, 0);
		player.transform.localScale = new Vector3(2, 2, 2);
		player.collider.enabled = player.enabled = false;
		player.rigidbody.isKinematic = true;
		player.rigidbody.useGravity = false;
		c.button_skipChoise.SendMessage("OnMouseDown");
		Engine.Step(0.1f);
		Assert.True(c.button_skip.gameObject.activeSelf && c.button_no.gameObject.activeSelf && c.label_3.gameObject.activeSelf);
		// No hides the confirm controls without skipping.
		c.button_no.SendMessage("OnMouseDown");
		Engine.Step(0.1f);
		Assert.False(c.button_skip.gameObject.activeSelf || c.button_no.gameObject.activeSelf || c.label_3.gameObject.activeSelf);
		c.button_skipChoise.SendMessage("OnMouseDown");
		Engine.Step(0.1f);
		Assert.True(c.label_3.gameObject.activeSelf);
		// Skipping the last mission of the side chain wraps progress to 0 and reactivates
		// Mission_0, with no pay.
		c.button_skip.SendMessage("OnMouseDown");
		Engine.Step(0.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("1mission"));
		Assert.True(c.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(c.label_2.gameObject.activeSelf && !c.label_3.gameObject.activeSelf);
		Assert.True(player.transform.parent == null && player.transform.localScale == Vector3.one);
		Assert.True(player.collider.enabled && player.enabled && !player.rigidbody.isKinematic && player.rigidbody.useGravity);
		Assert.True(c.Cam.activeSelf && c.playerInput.activeSelf && c.Cam.tag == "MainCamera");
		Assert.False(tank_cam.activeSelf || tank_input.activeSelf);
		Assert.Equal(0, player_sc.money);
		// label_2 hides within 31 steps, and button_skip ends unpressed.
		Scene.Steps(31);
		Assert.False(c.label_2.gameObject.activeSelf || c.button_skip.down_pressed);
	}

	[Fact]
	public void AddAndRemoveHelpersGrowAndShrinkTheirLists()
	{
		sc_mission m = new GameObject("mission", typeof(sc_mission)).GetComponent<sc_mission>();
		ClassCreate create = new ClassCreate();
		ClassEdit edit = new ClassEdit();
		List<ClassEventDeath> death = new List<ClassEventDeath>();
		List<ClassMSC> sit = new List<ClassMSC>();
		List<ClassMisDistance> distance = new List<ClassMisDistance>();
		(System.Action add, System.Action remove, System.Func<int> count)[] helpers = {
			(m.AddEvent, m.RemoveEvent, () => m.@event.Count),
			(() => m.AddCar(create), () => m.RemoveCar(create), () => create.create_car.Count),
			(() => m.AddMan(create), () => m.RemoveMan(create), () => create.create_man.Count),
			(() => m.AddObject(create), () => m.RemoveObject(create), () => create.create_object.Count),
			(() => m.AddEditCar(edit), () => m.RemoveEditCar(edit), () => edit.car.Count),
			(() => m.AddEditMan(edit), () => m.RemoveEditMan(edit), () => edit.man.Count),
			(() => m.AddEditObject(edit), () => m.RemoveEditObject(edit), () => edit.@object.Count),
			(() => m.AddDeathObject(death), () => m.RemoveDeathObject(death), () => death.Count),
			(() => m.AddSitCar(sit), () => m.RemoveSitCar(sit), () => sit.Count),
			(() => m.AddDistance(distance), () => m.RemoveDistance(distance), () => distance.Count) };
		// For each pair, two adds and one remove leave 1, and two more removes leave 0, so
		// removing from an empty list neither throws nor goes below zero.
		foreach (var h in helpers)
		{
			h.add(); h.add(); h.remove();
			Assert.Equal(1, h.count());
			h.remove(); h.remove();
			Assert.Equal(0, h.count());
		}
	}

	[Fact]
	public void TwoEventMissionPlayedThroughTheFrameLoopPaysAndSaves()
	{
		sc_missions c = Chain(0, 1, 0);
		sc_mission m = Mission(c, 0);
		m.money = 1000;
		m.@event.Add(new ClassMission { create = new ClassCreate { create_car = { new ClassCarCreate { car = Prefab(Car(Vector3.zero)), point = Pt(4, 0) } } },
			next_event = new ClassNextEvent { activate = true, sit_car = new ClassSitCar { player_activate = true } } });
		m.@event.Add(new ClassMission { mission_complete = new ClassNextEvent { activate = true, distance = { new ClassMisDistance { to = MisDistance.point, point_to = Pt(60, 0), distance = 5 } } } });
		Play();
		Enter(c, player.collider);
		Transform car = c.objects[0];
		player.SitTheVehicle(car, true, 0, true);
		Scene.Steps(12);
		Assert.Same(player.transform, car.GetComponent<sc_vehicle>().driver);
		c.mission_collider.SendMessage("OnTriggerExit", player.collider);
		// The car moves 1 unit per step from x 4 to 64 with the player seated in it, coming within
		// 5 of the goal at (60, 0, 0) on the way.
		for (int i = 0; i < 60; i++)
		{
			car.position += new Vector3(1, 0, 0);
			Engine.Step(0.1f);
		}
		Assert.Equal(1000, player_sc.money);
		Assert.Equal(1, PlayerPrefs.GetInt("0mission"));
	}
}
