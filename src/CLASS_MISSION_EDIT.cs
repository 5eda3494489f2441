/*
 * Serializable records for mission changes and for the conditions gathered under ClassNextEvent:
 * edits to cars, people, objects, the player and a point, plus seat settings, distance checks and
 * death checks. Many records pair an other_event flag with an int @event and carry plain int
 * fields such as car, man or @object. None of these classes checks those ints against any range.
 * Constructors only set defaults and allocate lists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ClassCarEdit{
	public bool draw;
	
	public bool other_event;
	public int @event;
	public int car;
	
	public Transform set_position;
	public Transform target_point;
	
	public int damage;
	public int health;	
	public bool delete_minimap_icon;
	public MisMiniMapIcon minimap_icon;	
	public bool engine_start;
	public bool health_bar;
	
	
	public bool go_to_target;
	/// <summary>
	/// This is a field initializer, so new instances start true even though the class has no
	/// constructor.
	/// </summary>
	public bool stop_on_target = true;
}

[System.Serializable]
public class ClassManEdit{
	public bool draw;
	
	public bool other_event;
	public int @event;
	
	public int man;
	/// <summary>
	/// The default is -1 rather than 0, and the constructor assigns it again.
	/// </summary>
	public int team = -1;
	public int damage;
	public int health;
	
	public Transform set_position = null;
	public Transform target_point;
	
	public bool player_boss;
	
	public bool player_is_enemy;
	public bool AI = true;
	public bool get_out_car;
	
	public ClassManSitCar sit_car;
	public ClassManSitCar go_to_car;
	
	public bool go_to_target;
	public bool run;
	
	public bool delete_minimap_icon;
	public MisMiniMapIcon minimap_icon;
	public MisWeapon weapon;
	
	/// <summary>
	/// The constructor reassigns the initializer defaults, team -1 and AI true, and leaves sit_car
	/// and go_to_car unset.
	/// </summary>
	public ClassManEdit () {
		team = -1;
		AI = true;
	}
}

[System.Serializable]
public class ClassObjectEdit {
	public bool draw;
	
	public bool other_event;
	public int @event;
	
	public int @object;
	
	public Transform set_position;
	
	public bool delete_minimap_icon;
	public MisMiniMapIcon minimap_icon;	
	
	public bool destroy;
}



[System.Serializable]
public class ClassPlayerEdit {
	public bool draw;
	/// <summary>
	/// It uses the same -1 default as ClassManEdit.team, but here only the field initializer sets
	/// it, since the class has no constructor.
	/// </summary>
	public int team = -1;
	
	public Transform set_position;
	
	public bool police;
	public int add_star;
	
	public int damage;
}

[System.Serializable]
public class ClassPointEdit {
	public Transform point;	
	public Transform set_position;
	
	public bool delete_minimap_icon;
	public MisMiniMapIcon minimap_icon;	
}

[System.Serializable]
public class ClassManSitCar {
	public bool draw;
	
	public bool other_event;
	public int @event;
		
	public bool sit_car;
	public int car;
	
	public bool set_place;
	public int place;
	
	public bool engine_start;
	
	public bool racer;
}

[System.Serializable]
public class ClassMisDistance{
	public bool draw;
	public bool greater;

	public MisDistance type;
	
	public bool collect;
	public bool step_icon;
	
	public bool player_not_car;
	
	public bool other_event_from;
	public int event_from;
	
	public bool other_event_to;
	public int event_to;
	
	public float distance;
	
	public MisDistance from;
	/// <summary>
	/// from_index and to_index are plain ints stored beside the from and to selectors, and nothing
	/// in this class bounds them.
	/// </summary>
	public int from_index;

	public MisDistance to;
	public int to_index;
	
	public Transform point_from;
	public Transform point_to;
}

[System.Serializable]
public class ClassNextEvent {
	public bool draw;
	
	public bool draw_car_death;
	public bool draw_man_death;
	public bool draw_distance;
	public bool draw_other_condition;
	
	public bool drugs;
	public bool activate;
	
	public bool next_event;
	
	public bool only_one_car_condition;
	public bool only_one_man_condition;
	public MisDistanceType type_distance;
	
	public bool only_one_condition_distance;
	
	public bool collect_destroy_object;
	public bool collect_delete_minimap;
	public int step;
	public MisMiniMapIcon step_minimap_icon;	
	public bool add_to_cars;
	public int cars_event;
	
	public bool draw_timer;
	public AudioClip collect_audio;
	public float timer;
	
	public List<ClassEventDeath> car_death;	
	public List<ClassEventDeath> man_death;
	
	public List<ClassMisDistance> distance;	 
			
	public ClassSitCar sit_car;

	public ClassOtherEvent other_event;
	
	/// <summary>
	/// It is not editable in the Inspector and is 0 on a new instance until code assigns it.
	/// </summary>
	[HideInInspector]
	public float temp_timer;
	/// <summary>
	/// Set once add_to_cars has filled the racers' routes for this play of the event.
	/// </summary>
	[HideInInspector]
	public bool cars_filled;
	
	/// <summary>
	/// The constructor allocates the car_death, man_death and distance lists so conditions can be
	/// added at once, while sit_car and other_event are not created here.
	/// </summary>
	public ClassNextEvent () {
		car_death = new List<ClassEventDeath>();
		man_death = new List<ClassEventDeath>();
		distance = new List<ClassMisDistance>();
	}
}

[System.Serializable]
public class ClassEventDeath {
	public bool draw;
	public bool activate;
	
	public bool other_event;
	public int @event;
	public int @object;
}

[System.Serializable]
public class ClassSitCar {
	public bool draw;
	public bool only_one_condition;
	
	public bool draw_player;
	public bool draw_man;
	
	public bool player_activate;
	public bool player_sit_car = true;
	public bool player_out_car;
	public int car;
	
	public bool other_event;
	public int @event;
	
	public List<ClassMSC> man_sit_car;
	
	/// <summary>
	/// player_sit_car is true both from its initializer and from this constructor, so a new
	/// ClassSitCar expects the player seated unless changed.
	/// </summary>
	public ClassSitCar () {
		player_sit_car = true;
		man_sit_car = new List<ClassMSC>();
	}
}

[System.Serializable]
public class ClassMSC {
	public bool draw;
	public bool activate;
	public int man;
	
	public bool other_event;
	public int @event;
	
	public int car;
	public bool car_other_event;
	public int car_event;
}

[System.Serializable]
public class ClassOtherEvent {
	/// <summary>
	/// ClassNextEvent holds one of these in its other_event field, which its constructor does not
	/// create.
	/// </summary>
	public bool activate;
	public int @event;
}
