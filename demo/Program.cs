// The start: plays Unity's part for one short scene. It builds the scene in code, then runs the
// frame loop while the player walks into a mission, gets into the car it spawns and drives it to
// the mission's point, printing what happens.
using System;
using UnityEngine;

static class Program
{
	static GameObject Make(string name, Vector3 position, Transform parent = null, params Type[] components)
	{
		GameObject g = new GameObject(name);
		if (parent) g.transform.parent = parent;
		g.transform.position = position;
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	static int Main()
	{
		// Ground, camera, and the Game object.
		Make("ground", new Vector3(0, -0.5f, 0), null, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(500, 1, 500);
		GameObject cam = Make("Main Camera", new Vector3(0, 20, -20), null, typeof(Camera));
		GameObject game = Make("Game", Vector3.zero, null, typeof(sc_game), typeof(sc_player), typeof(sc_patches));
		sc_player player_sc = game.GetComponent<sc_player>();

		// The player.
		GameObject player = Make("player1", Vector3.zero, null, typeof(CapsuleCollider), typeof(Rigidbody), typeof(sc_man), typeof(sc_weapon));
		sc_man man = player.GetComponent<sc_man>();
		man.player = true;
		player_sc.player = player.transform;

		// A car prefab: an inactive object with a driver's seat.
		GameObject car_prefab = Make("car", Vector3.zero, null, typeof(BoxCollider), typeof(Rigidbody), typeof(sc_vehicle), typeof(sc_vehicle_bot));
		car_prefab.GetComponent<sc_vehicle_bot>().enabled = false;
		car_prefab.GetComponent<sc_vehicle>().place = new[] { Make("seat", new Vector3(-0.5f, 0.5f, 0), car_prefab.transform).transform };
		car_prefab.SetActive(false);

		// The screen: labels and buttons.
		GameObject gui = Make("GUI", Vector3.zero);
		Func<string, bool, GameObject> control = (n, shown) => { GameObject g = Make(n, Vector3.zero, gui.transform); g.SetActive(shown); return g; };

		// One mission chain with one mission of two events.
		GameObject chain = Make("Missions", Vector3.zero, null, typeof(sc_missions));
		sc_missions missions = chain.GetComponent<sc_missions>();
		missions.player = player.transform;
		missions._camera = cam.transform;
		missions.Cam = cam;
		missions.playerInput = player;
		missions.MissionsList = new[] { missions };
		missions.button_skip = control("skip", false).AddComponent<gui_button2>();
		missions.button_no = control("no", false).AddComponent<gui_button2>();
		missions.button_restart = control("restart", true).AddComponent<Button>();
		missions.button_skipChoise = control("skip?", true).AddComponent<Button>();
		missions.label_timer = control("timer", true).AddComponent<gui_label>();
		missions.label_0 = control("help", false).AddComponent<gui_label>();
		missions.label_1 = control("result", false).AddComponent<gui_label>();
		missions.label_2 = control("skipped", false).AddComponent<gui_label>();
		missions.label_3 = control("confirm", false).AddComponent<gui_label>();
		missions.text_mc = new[] { new ClassLanguage { language = new[] { "Mission complete!", "Mission failed" } } };

		GameObject mission_ob = Make("Mission_0", Vector3.zero, chain.transform, typeof(sc_mission));
		sc_mission mission = mission_ob.GetComponent<sc_mission>();
		mission.money = 1500;
		Transform trigger = Make("collider", new Vector3(0, 0, 10), mission_ob.transform, typeof(BoxCollider), typeof(sc_trigger)).transform;
		Transform points = Make("points", Vector3.zero, mission_ob.transform).transform;
		Transform car_point = Make("car_point", new Vector3(8, 0, 14), points).transform;
		Transform goal = Make("goal", new Vector3(60, 0, 40), points).transform;

		// Event 0 spawns the car and moves on once the player sits in it.
		ClassMission get_in = new ClassMission();
		get_in.draw_text = true;
		get_in.text = new[] { "Get in the car" };
		get_in.create = new ClassCreate();
		get_in.create.create_car.Add(new ClassCarCreate { car = car_prefab.transform, point = car_point, minimap_icon = MisMiniMapIcon.green_big });
		get_in.next_event = new ClassNextEvent { activate = true, sit_car = new ClassSitCar { player_activate = true, car = 0 } };
		// Event 1 completes the mission when that car is within 5 of the goal.
		ClassMission drive = new ClassMission();
		drive.draw_text = true;
		drive.text = new[] { "Drive to the marker" };
		drive.edit = new ClassEdit { point = new ClassPointEdit { point = goal, minimap_icon = MisMiniMapIcon.yellow_big } };
		drive.mission_complete = new ClassNextEvent { activate = true };
		drive.mission_complete.distance.Add(new ClassMisDistance { from = MisDistance.car, other_event_from = true, event_from = 0, to = MisDistance.point, point_to = goal, distance = 5 });
		mission.@event.Add(get_in);
		mission.@event.Add(drive);

		// The frame loop, at 10 frames a second, for at most two minutes.
		string said = "";
		Action<string> say = s => { if (s != said) Console.WriteLine("[" + Time.time.ToString("F1") + "s] " + (said = s)); };
		sc_game game_sc = game.GetComponent<sc_game>();
		bool touched = false, boarding = false;
		for (int frame = 0; frame < 1200; frame++)
		{
			Transform car = missions.objects.Count > 0 ? missions.objects[0] : null;
			if (!touched)
			{
				// The player walks to the mission's marker; the host's physics reports the trigger.
				player.transform.position = Vector3.MoveTowards(player.transform.position, trigger.position, 4 * Time.deltaTime);
				if (game_sc.minimap_object.Count > 0 && Vector3.Distance(player.transform.position, trigger.position) < 1)
				{
					trigger.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
					touched = true;
				}
			}
			else if (car && man.doing == "" && !boarding)
			{
				say("Mission started. Help: \"" + missions.label_0.text + "\"; the car waits at " + car.position);
				man.SitTheVehicle(car, false, 0, true);
				boarding = true;
			}
			else if (car && man.doing == "sit_vehicle")
			{
				say(missions.label_0.text == "Get in the car" ? "The player sits in the car." : "Next event reached. Help: \"" + missions.label_0.text + "\"");
				// The player's driving: the host moves the car towards the goal.
				car.position = Vector3.MoveTowards(car.position, goal.position, 15 * Time.deltaTime);
			}
			Engine.Step(0.1f);
			if (missions.label_1.gameObject.activeSelf && missions.label_1.text != "")
			{
				say(missions.label_1.text + " The player's money: " + player_sc.money + "; saved progress: mission " + PlayerPrefs.GetInt("0mission"));
				return player_sc.money > 0 ? 0 : 1;
			}
		}
		Console.WriteLine("The mission did not complete.");
		return 1;
	}
}
