/*
 * Runs a scripted mission as an ordered list of steps, each a ClassMission. SetEvent brings a step
 * into play: it spawns the step's cars, men and objects, stores them on the step, and applies
 * edits to those objects, to the player and to scene points. Every frame, Update passes the
 * current step's conditions and the mission-wide complete and failed conditions to
 * UpdateNextEvent. When a condition is met, NextEvent either moves to the next step or ends the
 * mission through MissionComplate, which reports the result to sc_missions. Runtime progress lives
 * on the condition objects themselves (step, temp_timer, collect flags) and is reset by
 * ClearEvents before the mission is replayed.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]

#pragma warning disable 109
public class sc_mission : MonoBehaviour {
	/// <summary>
	/// Reward passed to script_mission on success. It is paid both by a mission_complete condition
	/// and by running past the last step; failure pays 0.
	/// </summary>
	public int money = 0;
	/// <summary>
	/// Ordered steps of the mission. num_event indexes into this list, and edits and conditions
	/// refer to other steps by their position in it, so reordering or removing entries shifts those
	/// references.
	/// </summary>
	public List<ClassMission> @event = new List<ClassMission>();
	private List<ClassMissionObject> mission_objects = new List<ClassMissionObject>();
	/// <summary>
	/// The step whose conditions Update checks. It is null when no mission is running, and that
	/// stops all checks.
	/// </summary>
	private ClassMission current_event;
	public ClassMission editor_event;
	/// <summary>
	/// Mission-wide conditions, checked every frame alongside the running step's own conditions,
	/// whichever step that is.
	/// </summary>
	public ClassNextEvent mission_complete;
	public ClassNextEvent mission_failed;
	/// <summary>
	/// Index of the running step; it returns to 0 when the mission ends.
	/// </summary>
	private int num_event = 0;
	public sc_missions script_mission;

	private float timer = 0;
	/// <summary>
	/// Whole second at which the next countdown tick sound plays. A value of 1 means the tick for
	/// the first second is still due.
	/// </summary>
	private int timer_sound = 1;

	private Transform game_ob;
	private sc_game game_sc;
	private sc_player player_sc;

	/// <summary>
	/// Caches sc_game and sc_player from the object named "Game". When no sc_missions was assigned,
	/// the one on the parent is used, so the object must then sit under such a parent.
	/// </summary>
	public void Start () {
		game_ob = GameObject.Find("Game").transform;
		game_sc = (sc_game)game_ob.GetComponent(typeof(sc_game));
		player_sc = (sc_player)game_ob.GetComponent(typeof(sc_player));
		if (!script_mission) script_mission = (sc_missions)transform.parent.GetComponent(typeof(sc_missions));
	}

	public void Update () {
		// Nothing is checked until SetEvent has set current_event. Each condition passes a type
		// code to UpdateNextEvent: 0 moves to the next step, 1 completes the mission, 2 fails it.
		// current_event is tested again before each call because a call that ends the mission sets
		// it to null, and the remaining checks are then skipped.
		if (current_event != null && num_event < @event.Count) {
			if (current_event != null && current_event.next_event.activate) UpdateNextEvent(current_event, current_event.next_event, 0);
			if (current_event != null && current_event.mission_complete.activate) UpdateNextEvent(current_event, current_event.mission_complete, 1);
			if (current_event != null && current_event.mission_failed.activate) UpdateNextEvent(current_event, current_event.mission_failed, 2);
			if (current_event != null && mission_complete.activate) UpdateNextEvent(current_event, mission_complete, 1);
			if (current_event != null && mission_failed.activate) UpdateNextEvent(current_event, mission_failed, 2);
		}
	}

	// Управление следующим событием по типу (1 - миссия выполнена, 2 - миссия провалена, остальное - след. событие) //
	public virtual bool NextEvent(int _type) {
		// Both outcomes end through MissionComplate, which clears current_event. The return value
		// is always false.
		if (_type == 1) {
			MissionComplate(true, money);
			return false;
		}
		else if (_type == 2) {
			MissionComplate(false, 0);
			return false;
		}
		else {
			// Advancing past the last event completes the mission, as there is no event left to run.
			// The label of a timer drawn by the event left behind is hidden.
			num_event ++;
			script_mission.label_timer.enabled = false;
			if (num_event < @event.Count) SetEvent(num_event);
			else MissionComplate(true, money);
			return false;
		}
	}

	// Включение события
	public virtual void SetEvent(int _index) {
		// This ClassMissionObject collects everything spawned here. Once stored on a step, it is
		// what edits, death checks and distance checks look up by index.
		ClassMissionObject mis_obj = new ClassMissionObject();
		ClassMission _event = @event[_index];
		
		if (_event.draw_text) script_mission.DrawHelp(_event.text);

		// Создание машин
		if (_event.create.create_car.Count > 0) {
			Transform car_ob = null;
			ClassCarCreate car_class = null;
			
			// Each spawned car is added to mis_obj.car in the same order as create_car. So car
			// index 2 in a later reference means the third create_car entry of that step.
			for (int i = 0; i < _event.create.create_car.Count; i++) {
				car_class = _event.create.create_car[i];
				
				car_ob = script_mission.CreateObject(car_class.car, car_class.point.position, car_class.point.eulerAngles, (int)car_class.minimap_icon);
					
				mis_obj.car.Add(car_ob);
				((sc_vehicle)car_ob.GetComponent(typeof(sc_vehicle))).dellete = false;
				if (car_class.health_bar) ((sc_vehicle)car_ob.GetComponent(typeof(sc_vehicle))).health_bar = car_class.health_bar;
				
				// A racer car gets an sc_racer linked back to this script. Distance conditions
				// with add_to_cars later append route points to it.
				if (car_class.racer) {
					car_ob.gameObject.AddComponent(typeof(sc_racer));
					((sc_racer)car_ob.GetComponent(typeof(sc_racer))).script_mission = this;
				}
			}
		}
		// Создание людей
		if (_event.create.create_man.Count > 0) {
			Transform man_ob = null;
			ClassManCreate man_class = null;
			
			for (int i = 0; i < _event.create.create_man.Count; i++) {
				man_class = _event.create.create_man[i];
				// Spawned men get their sc_bot disabled. They stay idle until an edit with
				// go_to_target or player_boss turns it back on.
				man_ob = script_mission.CreateObject(man_class.man, man_class.point.position, man_class.point.eulerAngles, (int)man_class.minimap_icon);			
					
				mis_obj.man.Add(man_ob);
				((sc_man)man_ob.GetComponent(typeof(sc_man))).dellete = false;
				((sc_bot)man_ob.GetComponent(typeof(sc_bot))).enabled = false;
				// A weapon value of 0 leaves the man unarmed; any other value indexes
				// script_mission.weapon_type. An armed man who is not a cop and has no sc_band is
				// moved to team 4 and given one.
				if ((int)man_class.weapon > 0) {
					((sc_weapon)man_ob.GetComponent(typeof(sc_weapon))).WeaponGive(script_mission.weapon_type[(int)man_class.weapon], false, 0, 0);
					((sc_weapon)man_ob.GetComponent(typeof(sc_weapon))).WeaponSelectType(script_mission.weapon_type[(int)man_class.weapon]);
					if (!(sc_band)man_ob.GetComponent(typeof(sc_band)) && !((sc_man)man_ob.GetComponent(typeof(sc_man))).cop) {
						((sc_man)man_ob.GetComponent(typeof(sc_man))).team = 4;
						man_ob.gameObject.AddComponent(typeof(sc_band));
					}
				}
				// A health of 0 keeps the prefab's own value; only a positive value overrides it.
				if (man_class.health > 0) ((sc_man)man_ob.GetComponent(typeof(sc_man))).health = man_class.health;
			}
		}
		// Создание объектов
		if (_event.create.create_object.Count > 0) {
			Transform obj_ob = null;
			ClassObjectCreate obj_class = null;
			
			for (int i = 0; i < _event.create.create_object.Count; i++) {
				obj_class = _event.create.create_object[i];
					
				// Only entries with a prefab are added to mis_obj.@object, so point-only entries
				// take no index there. For entries [prefab, point only, prefab], the second prefab
				// is at index 1. A point-only entry with an icon just has its minimap icon
				// replaced.
				if (obj_class.@object) {
					obj_ob = script_mission.CreateObject(obj_class.@object, obj_class.point.position, obj_class.point.eulerAngles, (int)obj_class.minimap_icon);						
					mis_obj.@object.Add(obj_ob);
				}
				else if (obj_class.point && (int)obj_class.minimap_icon > 0) {
					game_sc.DeleteMinimapObject(obj_class.point, null);
					game_sc.CreateMinimapObject((int)obj_class.minimap_icon, obj_class.point, obj_class.point.position);
				}
			}
		}

		// The spawned objects are stored on the step at num_event. An edit with other_event
		// reaches objects stored earlier on another step.
		current_event = @event[num_event];
		current_event.objects = mis_obj;

		// Редактирование машин
		if (_event.edit.car.Count > 0) {
			Transform mis_ob = null;
			ClassCarEdit mis_class = null;
			ClassMission _eve = null;
			
			for (int i = 0; i < _event.edit.car.Count; i++) {
				mis_class = _event.edit.car[i];

				_eve = _event;
				if (mis_class.other_event) _eve = @event[mis_class.@event];

				// Entries that are out of range, or whose object no longer exists, are skipped; a
				// destroyed Unity object tests false here.
				if (_eve.objects.car.Count > mis_class.car && _eve.objects.car[mis_class.car]) {
					mis_ob = _eve.objects.car[mis_class.car];
					// Damage goes through a 0.1 s Invoke of InvokeDamage rather than being applied
					// directly.
					if (mis_class.damage > 0) {
						((sc_vehicle)mis_ob.GetComponent(typeof(sc_vehicle))).invoke_damage = mis_class.damage;
						((sc_vehicle)mis_ob.GetComponent(typeof(sc_vehicle))).Invoke("InvokeDamage", 0.1f);
					}
					if (mis_class.health > 0) ((sc_vehicle)mis_ob.GetComponent(typeof(sc_vehicle))).health = mis_class.health;
					if (mis_class.set_position) mis_ob.position = mis_class.set_position.position;
					if (mis_class.delete_minimap_icon) game_sc.DeleteMinimapObject(mis_ob, null);
					// A positive icon replaces any existing one. The old minimap entry is deleted
					// before the new one is created, so the object never carries two.
					if ((int)mis_class.minimap_icon > 0) {
						game_sc.DeleteMinimapObject(mis_ob, null);
						game_sc.CreateMinimapObject((int)mis_class.minimap_icon, mis_ob, mis_ob.position);
					}
					if (mis_class.engine_start) {
						((sc_vehicle_bot)mis_ob.GetComponent(typeof(sc_vehicle_bot))).enabled = true;
						((sc_vehicle)mis_ob.GetComponent(typeof(sc_vehicle))).Invoke("EngineStart", 0.1f);
					}
					// The car gets an initial speed of 20 units per second along its own facing
					// and full throttle, then sc_vehicle_bot drives it to target_pos. The siren is
					// switched on only when the car has one.
					if (mis_class.go_to_target && mis_class.target_point) {
						if (((sc_vehicle)mis_ob.GetComponent(typeof(sc_vehicle))).sirena != null) ((sc_vehicle)mis_ob.GetComponent(typeof(sc_vehicle))).sirena.gameObject.SetActive(true);
						mis_ob.rigidbody.velocity = mis_ob.transform.TransformDirection(Vector3.forward * 20);
						((sc_vehicle)mis_ob.GetComponent(typeof(sc_vehicle))).throttle = 1;
						((sc_vehicle_bot)mis_ob.GetComponent(typeof(sc_vehicle_bot))).go_to_target = true;
						((sc_vehicle_bot)mis_ob.GetComponent(typeof(sc_vehicle_bot))).stop_on_target = mis_class.stop_on_target;
						((sc_vehicle_bot)mis_ob.GetComponent(typeof(sc_vehicle_bot))).target_pos = mis_class.target_point.position;
					}
					if (mis_class.health_bar) ((sc_vehicle)mis_ob.GetComponent(typeof(sc_vehicle))).health_bar = mis_class.health_bar;
				}
			}
		}
		// Редактирование людей
		if (_event.edit.man.Count > 0) {
			Transform mis_ob = null;
			ClassManEdit mis_class = null;
			ClassMission _eve = null;
			for (int i = 0; i < _event.edit.man.Count; i++) {
				mis_class = _event.edit.man[i];

				_eve = _event;
				if (mis_class.other_event) _eve = @event[mis_class.@event];

				if (_eve.objects.man.Count > mis_class.man && _eve.objects.man[mis_class.man]) {
					mis_ob = _eve.objects.man[mis_class.man];
					
					if (mis_class.damage > 0) {
						((sc_man)mis_ob.GetComponent(typeof(sc_man))).invoke_damage = mis_class.damage;
						((sc_man)mis_ob.GetComponent(typeof(sc_man))).Invoke("InvokeDamage", 0.1f);
					}
					if (mis_class.health > 0) ((sc_man)mis_ob.GetComponent(typeof(sc_man))).health = mis_class.health;
					// A team of -1 means leave it unchanged, so team 0 can still be set.
					if (mis_class.team > -1) ((sc_man)mis_ob.GetComponent(typeof(sc_man))).team = mis_class.team;
					if (mis_class.set_position) mis_ob.position = mis_class.set_position.position;
					if (mis_class.delete_minimap_icon) game_sc.DeleteMinimapObject(mis_ob, null);
					if ((int)mis_class.minimap_icon > 0) {
						game_sc.DeleteMinimapObject(mis_ob, null);
						game_sc.CreateMinimapObject((int)mis_class.minimap_icon, mis_ob, mis_ob.position);
					}
					if ((int)mis_class.weapon > 0) {					
						((sc_weapon)mis_ob.GetComponent(typeof(sc_weapon))).WeaponGive(script_mission.weapon_type[(int)mis_class.weapon], false, 0, 0);
						((sc_weapon)mis_ob.GetComponent(typeof(sc_weapon))).WeaponSelectType(script_mission.weapon_type[(int)mis_class.weapon]);
						if (!(sc_band)mis_ob.GetComponent(typeof(sc_band)) && !((sc_man)mis_ob.GetComponent(typeof(sc_man))).cop) mis_ob.gameObject.AddComponent(typeof(sc_band));
					}
					// player_boss makes the man follow the player: his bot is enabled, and his
					// sc_band, added if missing, gets the player as boss.
					if (mis_class.player_boss) {
						((sc_bot)mis_ob.GetComponent(typeof(sc_bot))).enabled = true;
						if (!(sc_band)mis_ob.GetComponent(typeof(sc_band))) mis_ob.gameObject.AddComponent(typeof(sc_band));
						((sc_band)mis_ob.GetComponent(typeof(sc_band))).boss = script_mission.player;
					}
					// Sending a man to a point enables his bot, clears have_point and sets doing
					// to "run". The run flag only decides whether he runs on the way.
					if (mis_class.go_to_target && mis_class.target_point) {
						if (mis_class.run) ((sc_man)mis_ob.GetComponent(typeof(sc_man))).runing = true;
						((sc_bot)mis_ob.GetComponent(typeof(sc_bot))).enabled = true;
						((sc_bot)mis_ob.GetComponent(typeof(sc_bot))).target_pos = mis_class.target_point.position;
						((sc_bot)mis_ob.GetComponent(typeof(sc_bot))).have_point = false;
						((sc_bot)mis_ob.GetComponent(typeof(sc_bot))).doing = "run";
					}
					if (mis_class.player_is_enemy) ((sc_man)mis_ob.GetComponent(typeof(sc_man))).enemy = script_mission.player;
					
					// Only one seating action runs: get_out_car wins over sit_car, which wins over
					// go_to_car. sit_car seats the man at once in the given place of a car, which
					// may belong to another step; go_to_car hands the car to SitTheVehicle. Either
					// may start the engine and switch the car's bot to SimpleRacer after 0.1 s.
					if (mis_class.get_out_car) ((sc_man)mis_ob.GetComponent(typeof(sc_man))).GoOutVehicle();
					else if (mis_class.sit_car.sit_car) {
						Transform car = null;
						ClassMission _ev = _event;
						if (mis_class.sit_car.other_event) _ev = @event[mis_class.sit_car.@event];

						if (_ev.objects.car.Count > mis_class.sit_car.car) {
							car = _ev.objects.car[mis_class.sit_car.car];
							
							if (car != null) {
								((sc_man)mis_ob.GetComponent(typeof(sc_man))).SitVehicle(car, ((sc_vehicle)car.GetComponent(typeof(sc_vehicle))).place[mis_class.sit_car.place], false);
								if (mis_class.sit_car.engine_start) {
									((sc_vehicle_bot)car.GetComponent(typeof(sc_vehicle_bot))).enabled = true;
									((sc_vehicle)car.GetComponent(typeof(sc_vehicle))).Invoke("EngineStart", 0.1f);
								}
								if (mis_class.sit_car.racer) ((sc_vehicle_bot)car.GetComponent(typeof(sc_vehicle_bot))).Invoke("SimpleRacer", 0.1f);
							}
						}
					}
					else if (mis_class.go_to_car.sit_car) {
						Transform car = null;
						ClassMission _ev = _event;
						if (mis_class.go_to_car.other_event) _ev = @event[mis_class.go_to_car.@event];

						if (_ev.objects.car.Count > mis_class.go_to_car.car) {
							car = _ev.objects.car[mis_class.go_to_car.car];

							if (car) {
								((sc_man)mis_ob.GetComponent(typeof(sc_man))).SitTheVehicle(car, mis_class.go_to_car.set_place, mis_class.go_to_car.place, mis_class.go_to_car.engine_start);
								if (mis_class.go_to_car.racer) ((sc_vehicle_bot)car.GetComponent(typeof(sc_vehicle_bot))).Invoke("SimpleRacer", 0.1f);
							}
						}
					}
				}
			}
		}
		// Редактирование объектов
		if (_event.edit.@object.Count > 0) {
			Transform mis_ob = null;
			ClassObjectEdit mis_class = null;
			ClassMission _eve = null;
			for (int i = 0; i < _event.edit.@object.Count; i++) {
				mis_class = _event.edit.@object[i];

				_eve = _event;
				if (mis_class.other_event) _eve = @event[mis_class.@event];

				if (_eve.objects.@object.Count > mis_class.@object && _eve.objects.@object[mis_class.@object]) {
					mis_ob = _eve.objects.@object[mis_class.@object];
					if (mis_class.set_position) mis_ob.position = mis_class.set_position.position;
					if (mis_class.delete_minimap_icon) game_sc.DeleteMinimapObject(mis_ob, null);
					if ((int)mis_class.minimap_icon > 0) {
						game_sc.DeleteMinimapObject(mis_ob, null);
						game_sc.CreateMinimapObject((int)mis_class.minimap_icon, mis_ob, mis_ob.position);
					}
					// destroy deactivates the object instead of removing it. It keeps its slot in
					// the step's object list, so later indices still line up.
					if (mis_class.destroy) mis_ob.gameObject.SetActive(false);
				}
			}
		}
		// Установка параметров игроку
		if (_event.edit.player.team > -1) ((sc_man)script_mission.player.GetComponent(typeof(sc_man))).team = _event.edit.player.team;
		// The player and the camera are turned to the point's yaw, each keeping its own pitch and
		// roll, before the player is moved onto the point.
		if (_event.edit.player.set_position) {
			Vector3 pos_camera = script_mission._camera.eulerAngles;
			Vector3 pos_player = script_mission.player.eulerAngles;
			pos_player.y = pos_camera.y = _event.edit.player.set_position.eulerAngles.y;
			script_mission._camera.eulerAngles = pos_camera;
			script_mission.player.eulerAngles = pos_player;
			script_mission.player.position = _event.edit.player.set_position.position;
		}
		if (_event.edit.player.police) ((sc_man)script_mission.player.GetComponent(typeof(sc_man))).Danger();
		// Each star is worth 100 wanted score, so add_star 2 adds 200.
		if (_event.edit.player.add_star > 0) ((sc_man)script_mission.player.GetComponent(typeof(sc_man))).AddWantedScore(_event.edit.player.add_star * 100);
		if (_event.edit.player.damage > 0) {
			((sc_man)script_mission.player.GetComponent(typeof(sc_man))).invoke_damage = _event.edit.player.damage;
			((sc_man)script_mission.player.GetComponent(typeof(sc_man))).Invoke("InvokeDamage", 0.1f);
		}

		// A scene point, not a spawned object, can be moved here and have its minimap icon swapped
		// or removed.
		if (_event.edit.point.point) {
			if (_event.edit.point.set_position) _event.edit.point.point.position = _event.edit.point.set_position.position;
			if (_event.edit.point.delete_minimap_icon) game_sc.DeleteMinimapObject(_event.edit.point.point, null);
			if ((int)_event.edit.point.minimap_icon > 0) {
				game_sc.DeleteMinimapObject(_event.edit.point.point, null);
				game_sc.CreateMinimapObject((int)_event.edit.point.minimap_icon, _event.edit.point.point, _event.edit.point.point.position);
			}
		}
	}
	public virtual void UpdateEvent(ClassMission _event) {}

	/// <summary>
	/// Checks one set of conditions against _event and calls NextEvent with _type when one is met.
	/// With next_event set, NextEvent runs at once and nothing else is checked. Otherwise the
	/// groups (deaths, distances, seating, timer, drugs) are checked one after another in the same
	/// call, and each can call NextEvent on its own. Always returns false.
	/// </summary>
	public virtual bool UpdateNextEvent(ClassMission _event, ClassNextEvent _next_event, int _type) {
		// Следующее событие случилось
		if (_next_event.next_event) NextEvent(_type);
		else {
			// Изменение события в котором пакт
			if (_next_event.other_event.activate) _event = @event[_next_event.other_event.@event];
			
			// Убийство человека
			if (_next_event.man_death.Count > 0) {
				// one_true stays true only if every listed man exists and has health 0 or less;
				// all_true turns true once any listed man is dead. Without only_one_man_condition
				// all must be dead; with it one is enough. For men [dead, alive], the first case
				// waits and the second advances. A man index beyond the list counts as not dead.
				bool one_true = true;
				bool all_true = false;
				ClassMission _eve = _event;
				ClassEventDeath event_death = null;
				for (int i = 0; i < _next_event.man_death.Count; i++) {
					event_death = _next_event.man_death[i];
					if (event_death.other_event) _eve = @event[event_death.@event];
					
					if (_eve.objects.man.Count > event_death.@object)
						if (((sc_man)_eve.objects.man[event_death.@object].GetComponent(typeof(sc_man))).health <= 0) all_true = true;
						else one_true = false;
					else
						one_true = false;
				}
				if (one_true && !_next_event.only_one_man_condition) NextEvent(_type);
				else if (all_true && _next_event.only_one_man_condition) NextEvent(_type);				
			}
			// Уничтожение машины
			if (_next_event.car_death.Count > 0) {
				// Same rule for cars, where health not above 0 counts as destroyed.
				bool one_true = true;
				bool all_true = false;
				ClassMission _eve = _event;
				ClassEventDeath event_death = null;
				for (int i = 0; i < _next_event.car_death.Count; i++) {
					event_death = _next_event.car_death[i];
					if (event_death.other_event) _eve = @event[event_death.@event];
					
					if (_eve.objects.car.Count > event_death.@object)
						if (!(((sc_vehicle)_eve.objects.car[event_death.@object].GetComponent(typeof(sc_vehicle))).health > 0)) all_true = true;
						else one_true = false;
					else
						one_true = false;
				}
				if (one_true && !_next_event.only_one_car_condition) NextEvent(_type);
				else if (all_true && _next_event.only_one_car_condition) NextEvent(_type);				
			}

			// Проверка дистанции между объектами
			if (_next_event.distance.Count > 0) {
				ClassMisDistance mis_class = null;
				Vector3 pos_from = new Vector3();
				Vector3 pos_to = new Vector3();
				Transform game_obj_from = null;
				Transform game_obj_to = null;
				ClassMission _event_from = _event;
				ClassMission _event_to = _event;
				bool one_true = true;
				bool all_true = false;
				
				for (int i = 0; i < _next_event.distance.Count; i++) {
					// add_to_cars appends every distance point_to to the racers' routes in
					// cars_event. cars_filled is set after the loop so the routes are filled once
					// per play of the event.
					if (_next_event.add_to_cars && !_next_event.cars_filled) {
						ClassMission m_even = @event[_next_event.cars_event];
						Transform m_ob = null;
						for (int j = 0; j < m_even.objects.car.Count; j++) {
							m_ob = m_even.objects.car[j];
							if ((sc_racer)m_ob.GetComponent(typeof(sc_racer))) ((sc_racer)m_ob.GetComponent(typeof(sc_racer))).points.Add(_next_event.distance[i].point_to);
						}
					}

					// In byStep mode only the entry at index step is checked, and the others leave
					// both flags untouched. Other modes check every entry.
					if (_next_event.type_distance != MisDistanceType.byStep ||
						(_next_event.type_distance == MisDistanceType.byStep && i == _next_event.step)) {
						mis_class = _next_event.distance[i];
					
						if (mis_class.other_event_from) _event_from = @event[mis_class.event_from];
						if (mis_class.other_event_to) _event_to = @event[mis_class.event_to];
						
						// Each end resolves to the player, a fixed point, or a spawned man, car or
						// object, looked up by index in its step.
						if (mis_class.from == MisDistance.player)  game_obj_from = script_mission.player;
						else if (mis_class.from == MisDistance.point) game_obj_from = mis_class.point_from;
						else if (mis_class.from == MisDistance.man && _event_from.objects.man.Count > mis_class.from_index) game_obj_from = _event_from.objects.man[mis_class.from_index];
						else if (mis_class.from == MisDistance.car && _event_from.objects.car.Count > mis_class.from_index) game_obj_from = _event_from.objects.car[mis_class.from_index];
						else if (mis_class.from == MisDistance.@object && _event_from.objects.@object.Count > mis_class.from_index) game_obj_from = _event_from.objects.@object[mis_class.from_index];
						
						if (mis_class.to == MisDistance.player)  game_obj_to = script_mission.player;
						else if (mis_class.to == MisDistance.point) game_obj_to = mis_class.point_to;
						else if (mis_class.to == MisDistance.man && _event_to.objects.man.Count > mis_class.to_index) game_obj_to = _event_to.objects.man[mis_class.to_index];
						else if (mis_class.to == MisDistance.car && _event_to.objects.car.Count > mis_class.to_index) game_obj_to = _event_to.objects.car[mis_class.to_index];
						else if (mis_class.to == MisDistance.@object && _event_to.objects.@object.Count > mis_class.to_index) game_obj_to = _event_to.objects.@object[mis_class.to_index];

						if (game_obj_from) pos_from = game_obj_from.position;
						if (game_obj_to) pos_to = game_obj_to.position;
						
						// The step icon is placed once per point. The last point uses green_big
						// instead of step_minimap_icon, and each point is turned to face the next
						// one.
						if (_next_event.type_distance == MisDistanceType.byStep && game_obj_to && (int)_next_event.step_minimap_icon > 0 && !mis_class.step_icon) {
							int minimap = (int)_next_event.step_minimap_icon;
							if (i >= _next_event.distance.Count - 1) minimap = (int)MisMiniMapIcon.green_big;
							game_sc.CreateMinimapObject(minimap, game_obj_to, Vector3.zero);
							if (_next_event.distance.Count > i + 1) mis_class.point_to.eulerAngles = Quaternion.LookRotation(_next_event.distance[i+1].point_to.position - mis_class.point_to.position).eulerAngles;
							mis_class.step_icon = true;
						}
						
						// greater asks for the ends to be farther apart than distance; otherwise
						// they must be closer. An entry already collected counts as met whatever
						// its current distance.
						float _distance = Vector3.Distance(pos_from, pos_to);
						if (mis_class.greater) {
							if (_distance > mis_class.distance || mis_class.collect) all_true = true;
							else one_true = false;
						}
						else {
							if (_distance < mis_class.distance || mis_class.collect) {
								
								// In collect and byStep modes, the first arrival inside the radius
								// is handled once. The icon may be removed, objects at either end
								// may be deactivated, a sound may play, and collect is set. byStep
								// also removes the point's icon and advances step, so the next
								// frame checks the following point. With three points and step 0,
								// reaching the first point makes step 1.
								if (_next_event.type_distance == MisDistanceType.collect || _next_event.type_distance == MisDistanceType.byStep) {
									if (!mis_class.collect) {
										if (_next_event.collect_delete_minimap) game_sc.DeleteMinimapObject(game_obj_to, null);
										if (_next_event.collect_destroy_object) {
											if (mis_class.from == MisDistance.@object && game_obj_from)
												game_obj_from.gameObject.SetActive(false);
											if (mis_class.to == MisDistance.@object && game_obj_to)
												game_obj_to.gameObject.SetActive(false);
										}
										if (_next_event.collect_audio) AudioSource.PlayClipAtPoint(_next_event.collect_audio, game_obj_to.position, 1);
										mis_class.collect = true;
										
										if (_next_event.type_distance == MisDistanceType.byStep) {
											game_sc.DeleteMinimapObject(game_obj_to, null);
											_next_event.step = _next_event.step + 1;
										}
									}
									all_true = true;
								}
								else {
									all_true = true;
								}
								
								// With player_not_car, a player who is seated in, walking to or
								// leaving a vehicle does not count as arrived, and this entry
								// clears both flags.
								if (mis_class.player_not_car) {
									if (mis_class.from == MisDistance.player || mis_class.to ==MisDistance.player) {
										if (((sc_man)script_mission.player.GetComponent(typeof(sc_man))).doing == "sit_vehicle" || 
											((sc_man)script_mission.player.GetComponent(typeof(sc_man))).doing == "go_to_vehicle" || 
											((sc_man)script_mission.player.GetComponent(typeof(sc_man))).doing == "go_out_vehicle") { all_true = false; one_true = false; }
									}
								}
							}
							else one_true = false;
						}
					}				
				}
				_next_event.cars_filled = true;

				// Without only_one_condition_distance, every checked entry must be met; with it,
				// one met entry is enough.
				if (!_next_event.only_one_condition_distance && one_true) NextEvent(_type);
				else if (_next_event.only_one_condition_distance) {
					if (all_true) NextEvent(_type);
				}
			}

			// Посадка в машину
			bool not_car = true;
			// not_car stays true while every required seating condition holds; yes_car turns true
			// when any one holds. For the player, player_sit_car is met while he sits in the given
			// car, and player_out_car while he does not.
			bool yes_car = false;
			ClassMission _event1 = _event;
			if (_next_event.sit_car.player_activate) {
				if (_next_event.sit_car.other_event) _event1 = @event[_next_event.sit_car.@event];
				if (((sc_man)script_mission.player.GetComponent(typeof(sc_man))).doing == "sit_vehicle" && ((sc_man)script_mission.player.GetComponent(typeof(sc_man))).vehicle == _event1.objects.car[_next_event.sit_car.car]) {
					if (_next_event.sit_car.player_sit_car) yes_car = true;
					if (_next_event.sit_car.player_out_car) not_car = false;
				}
				else {
					if (_next_event.sit_car.player_sit_car) not_car = false;
					if (_next_event.sit_car.player_out_car) yes_car = true;
				}
			}
			else {
				// With no player check and no men listed, not_car is cleared, so an empty seating
				// section never advances the step.
				if (_next_event.sit_car.man_sit_car.Count == 0) not_car = false;
			}

			ClassMission _event_man = _event;
			ClassMission _event_car = _event;
			// Each listed man must be seated (doing "sit_vehicle") in his listed car. Men and cars
			// can come from other steps.
			if (_next_event.sit_car.man_sit_car.Count > 0) {
				ClassMSC man_sit = null;
				for (int i = 0; i < _next_event.sit_car.man_sit_car.Count; i++) {
					man_sit = _next_event.sit_car.man_sit_car[i];
					if (man_sit.other_event) _event_man = @event[man_sit.@event];
					if (man_sit.car_other_event) _event_car = @event[man_sit.car_event];
					if (((sc_man)_event_man.objects.man[man_sit.man].GetComponent(typeof(sc_man))).doing == "sit_vehicle" && ((sc_man)_event_man.objects.man[man_sit.man].GetComponent(typeof(sc_man))).vehicle == _event_car.objects.car[man_sit.car])
						yes_car = true;
					else
						not_car = false;
				}
			}

			// Without sit_car.only_one_condition all seating conditions must hold; with it one is
			// enough.
			if (!_next_event.sit_car.only_one_condition && not_car) NextEvent(_type);
			else if (_next_event.sit_car.only_one_condition) {
				if (yes_car) NextEvent(_type);
			}

			// Таймер
			if (_next_event.timer > 0) {
				// temp_timer is stored on the condition, so it keeps running across frames until
				// the limit or ClearEvent. A timer that starts counts its ticks from the first second.
				if (_next_event.temp_timer == 0) timer_sound = 1;
				_next_event.temp_timer += Time.deltaTime;
				if (_next_event.draw_timer) {
					if (!script_mission.label_timer.enabled) script_mission.label_timer.enabled = true;
					// The tick plays once per whole second. With timer_sound at 1 it sounds on the
					// first frame, where the ceiling of temp_timer is 1, then waits until
					// temp_timer passes 1 and its ceiling reaches 2.
					if (script_mission.sound_timer && timer_sound == Mathf.Ceil(_next_event.temp_timer)) {
						AudioSource.PlayClipAtPoint(script_mission.sound_timer, transform.position, 1);
						timer_sound ++;
					}
					// Remaining whole seconds are split into minutes and seconds. timers / 60 is
					// integer division, so 75 seconds shows "1 : 15" and 9 seconds shows "0 : 9",
					// with no leading zero.
					int timers = (int)Mathf.Ceil(_next_event.timer - _next_event.temp_timer);
					string sec = Mathf.Ceil(timers / 60) + " : " + (timers - Mathf.Ceil(timers / 60) * 60);
					script_mission.label_timer.text = sec;
				}
				// Once the limit is reached, the label is hidden, NextEvent runs, and the timer
				// and tick counter are reset, so the condition starts over if it is checked again.
				if (_next_event.temp_timer >= _next_event.timer) {
					if (script_mission.label_timer.enabled) script_mission.label_timer.enabled = false;
					NextEvent(_type);
					_next_event.temp_timer = 0;
					timer_sound = 1;
				}
			}

			// Сбор наркотиков
			if (_next_event.drugs) {
				// Each of the three drugs whose health is 0 or less has its point hidden and its
				// minimap icon removed, once. The condition is met only when all three are at 0 or
				// less.
				bool next = true;
				if (script_mission.drugs[0].health <= 0 && script_mission.drug_points[0].gameObject.active) {
					script_mission.drug_points[0].gameObject.SetActive(false);
					game_sc.DeleteMinimapObject(script_mission.drug_points[0], null);
				}
				
				if (script_mission.drugs[0].health > 0) next = false;

				if (script_mission.drugs[1].health <= 0 && script_mission.drug_points[1].gameObject.active) {
					script_mission.drug_points[1].gameObject.SetActive(false);
					game_sc.DeleteMinimapObject(script_mission.drug_points[1], null);
				}
				
				if (script_mission.drugs[1].health > 0) next = false;

				if (script_mission.drugs[2].health <= 0 && script_mission.drug_points[2].gameObject.active) {
					script_mission.drug_points[2].gameObject.SetActive(false);
					game_sc.DeleteMinimapObject(script_mission.drug_points[2], null);
				}
				
				if (script_mission.drugs[2].health > 0) next = false;
				
				if (next) NextEvent(_type);
			}
		}
		return false;
	}

	/// <summary>
	/// Ends the mission, with _index true for success and false for failure. Clearing current_event
	/// stops Update, the step index returns to 0, and script_mission receives the result and
	/// _money.
	/// </summary>
	public virtual void MissionComplate(bool _index, int _money) {
		// Закрываем миссию
		current_event = null;
		num_event = 0;
		script_mission.MissionComplate(_index, _money, false, false);
		mission_objects.Clear();
		script_mission.label_timer.enabled = false;
		timer = 0;
		num_event = 0;
		timer_sound = 1;
	}

	// Очистка событий
	public virtual void ClearEvents() {
		// Returns the mission to its start so it can be played again. Each step gets fresh, empty
		// object lists, and every condition, per step and mission-wide, has its runtime fields
		// reset through ClearEvent.
		current_event = null; num_event = 0; timer_sound = 1;
		ClearEvent(mission_complete);
		ClearEvent(mission_failed);
		for (int i = 0; i < @event.Count; i++) {
			ClassMission _event = @event[i];
			_event.objects = new ClassMissionObject();
			ClearEvent(_event.next_event);
			ClearEvent(_event.mission_complete);
			ClearEvent(_event.mission_failed);
		}
		
	}

	public virtual void ClearEvent(ClassNextEvent _event) {
		// Resets one condition's runtime progress: the byStep index, the running timer, the
		// add_to_cars flag, and each distance entry's collected and icon-placed marks.
		_event.step = 0;
		_event.temp_timer = 0;
		_event.cars_filled = false;
		for (int j = 0; j < _event.distance.Count; j++) {
			_event.distance[j].collect = false;
			_event.distance[j].step_icon = false;
		}
	}

	// Добавление события
	public virtual void AddEvent() {
		// AddEvent and the helpers below each append a new default entry to a list, and each
		// matching Remove drops the last entry. Removing from an empty list does nothing.
		@event.Add(new ClassMission());
	}
	// Удаление события
	public virtual void RemoveEvent() {
		if (@event.Count > 0) @event.RemoveAt(@event.Count - 1);
	}
	
	// Создание машины
	public virtual void AddCar(ClassCreate _create) {
		_create.create_car.Add(new ClassCarCreate());
	}
	
	public virtual void RemoveCar(ClassCreate _create) {
		if (_create.create_car.Count > 0) _create.create_car.RemoveAt(_create.create_car.Count - 1);
	}
	
	// Создание человека
	public virtual void AddMan(ClassCreate _create) {
		_create.create_man.Add(new ClassManCreate());
	}
	
	public virtual void RemoveMan(ClassCreate _create) {
		if (_create.create_man.Count > 0) _create.create_man.RemoveAt(_create.create_man.Count - 1);
	}
	
	// Создание объекта
	public virtual void AddObject(ClassCreate _create) {
		_create.create_object.Add(new ClassObjectCreate());
	}
	
	public virtual void RemoveObject(ClassCreate _create) {
		if (_create.create_object.Count > 0) _create.create_object.RemoveAt(_create.create_object.Count - 1);
	}
	
	// Редактирование машины
	public virtual void AddEditCar(ClassEdit _edit) {
		_edit.car.Add(new ClassCarEdit());
	}
	
	public virtual void RemoveEditCar(ClassEdit _edit) {
		if (_edit.car.Count > 0) _edit.car.RemoveAt(_edit.car.Count - 1);
	}
	
	// Редактирование человека
	public virtual void AddEditMan(ClassEdit _edit) {
		_edit.man.Add(new ClassManEdit());
	}
	
	public virtual void RemoveEditMan(ClassEdit _edit) {
		if (_edit.man.Count > 0) _edit.man.RemoveAt(_edit.man.Count - 1);
	}
	
	// Редактирование объекта
	public virtual void AddEditObject(ClassEdit _edit) {
		_edit.@object.Add(new ClassObjectEdit());
	}
	
	public virtual void RemoveEditObject(ClassEdit _edit) {
		if (_edit.@object.Count > 0) _edit.@object.RemoveAt(_edit.@object.Count - 1);
	}
	
	// Смерть объекта
	public virtual void AddDeathObject(List<ClassEventDeath> _death) {
		_death.Add(new ClassEventDeath());
	}
	
	public virtual void RemoveDeathObject(List<ClassEventDeath> _death) {
		if (_death.Count > 0) _death.RemoveAt(_death.Count - 1);
	}
	
	public virtual void AddSitCar(List<ClassMSC> _sit_car) {
		_sit_car.Add(new ClassMSC());
	}

	public virtual void RemoveSitCar(List<ClassMSC> _sit_car) {
		if (_sit_car.Count > 0) _sit_car.RemoveAt(_sit_car.Count - 1);
	}

	public virtual void AddDistance(List<ClassMisDistance> _distance) {
		_distance.Add(new ClassMisDistance());
	}

	public virtual void RemoveDistance(List<ClassMisDistance> _distance) {
		if (_distance.Count > 0) _distance.RemoveAt(_distance.Count - 1);
	}

	public virtual void Main() {}
}
