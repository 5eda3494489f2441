/*
 * Serializable data containers that describe one mission: two text lines, what to create, what to
 * edit, people to change, three ClassNextEvent outcomes and a hidden set of Transform lists. None
 * of these classes contains logic. Their constructors only allocate arrays and lists so these
 * start empty rather than null, and they leave single nested objects such as create, edit and
 * next_event unset.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ClassMission{	
	public bool draw;
	public bool draw_create;
	public bool draw_edit;
	public bool draw_end_event;
	public bool draw_text;
	
	public string [] text;
	public ClassCreate create;
	public ClassEdit edit;
	public List<ClassManEdit> man;	
	
	public ClassNextEvent next_event;
	public ClassNextEvent mission_complete;
	public ClassNextEvent mission_failed;
	
	/// <summary>
	/// Still a public serialized field, but hidden from the Inspector, and the constructor does not
	/// create it.
	/// </summary>
	[HideInInspector]
	public ClassMissionObject objects;
	
	public ClassMission () {
		// The array is fixed at two slots, both null strings until assigned, so readers should not
		// expect a third entry or non-empty text.
		text = new string[2];
		man = new List<ClassManEdit>();
	}
}

[System.Serializable]
public class ClassCreate{
	public bool draw;
	public bool car_draw;
	public bool man_draw;
	public bool object_draw;
	
	public List<ClassCarCreate> create_car;
	public List<ClassManCreate> create_man;
	public List<ClassObjectCreate> create_object;
		
	public ClassCreate () {
		create_car = new List<ClassCarCreate>();
		create_man = new List<ClassManCreate>();
		create_object = new List<ClassObjectCreate>();
	}
}

[System.Serializable]
public class ClassEdit{
	public bool draw;
	public bool car_draw;
	public bool man_draw;
	public bool object_draw;
	public bool player_draw;
	public bool point_draw;
	
	public List<ClassCarEdit> car;
	public List<ClassManEdit> man;
	public List<ClassObjectEdit> @object;
	public ClassPlayerEdit player;
	public ClassPointEdit point;
	
	public ClassEdit () {
		car = new List<ClassCarEdit>();
		man = new List<ClassManEdit>();
		@object = new List<ClassObjectEdit>();
	}
}

[System.Serializable]
public class ClassMissionObject{
	public List <Transform> car;
	public List <Transform> man;
	public List <Transform> @object;
	
	public ClassMissionObject () {
		car = new List<Transform>();
		man = new List<Transform>();
		@object = new List<Transform>();
	}
}
