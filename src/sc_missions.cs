/*
 * Runs one chain of missions kept as child objects named by index. Start loads the saved index for
 * TypeMission unless test is set, and a second later ActivateMissions shows only that child, with
 * a minimap marker on its collider. Update starts the mission when the player touches the
 * collider, on foot or driving a vehicle. ActivateMission then holds other listed chains and fires
 * the first event. MissionComplate saves progress, rebuilds markers in every listed chain and
 * removes spawned objects, while timers in Update hide the help, result and skip labels.
 */
using UnityEngine;
using System.Collections.Generic; 

[System.Serializable]

public class sc_missions : MonoBehaviour {

	Transform game_ob;
	sc_game game_sc;
	sc_player player_sc;
	public Transform player;
	public Transform _camera;
	public AudioClip sound_mc;
	public AudioClip sound_mf;
	public AudioClip sound_timer;
	public GameObject TankCam;
	public GameObject Cam;
	public GameObject tankInput;
	public GameObject playerInput;
	
	/// <summary>
	/// Keys the saved progress, so type 2 uses PlayerPrefs key "2mission". When above 0, the index
	/// wraps to 0 after the last mission. Listed chains with an equal type are not held while this
	/// one runs.
	/// </summary>
	public int TypeMission;
	public int TypeMarkerMission;
	/// <summary>
	/// MissionComplate re-runs ActivateMissions only on entries of this list, so this chain's own
	/// marker returns only if this component is listed too.
	/// </summary>
	public sc_missions[] MissionsList;
	sc_mission mission_script;
	Transform mission_transform;
	[HideInInspector]
	public Transform mission_collider;
	[HideInInspector]
	public bool misWait;
	Transform mission_points;
	public gui_button2 button_skip;
	public gui_button2 button_no;
	public Button button_restart;
	public Button button_skipChoise;
	/// <summary>
	/// Holds every object spawned through CreateObject for the current mission, so MissionComplate
	/// can remove them. It is cleared on activation and on completion.
	/// </summary>
	public List<Transform> objects = new List<Transform>();
	Transform point; 
	int condition_0;
	public int mission_num;
	public bool test;
	public bool skipped;
	public float skip_time;
	float help_timer;
	float misend_timer;
	float timer;
	bool activate;
	bool help;
	bool mission_end;
	bool complete;
	public gui_label label_timer;
	public gui_label label_0;
	public gui_label label_1;
	public gui_label label_2;
	public gui_label label_3;
	string[] text;
	public ClassLanguage[] text_mc;
	public sc_object_death[] drugs;
	public Transform[] drug_points;
	/// <summary>
	/// Start replaces this with a new 16-entry array, so inspector values never survive.
	/// </summary>
	[HideInInspector]
	public int[] weapon_type;
		
	public virtual void Start()
	{
		// Outside test mode the saved index overrides the inspector value, and it is 0 when no key
		// was saved yet.
		if(!test) 																												mission_num = PlayerPrefs.GetInt(TypeMission + "mission");
		game_ob = GameObject.Find("Game").transform;
		game_sc = (sc_game)game_ob.GetComponent(typeof(sc_game));
		player_sc = (sc_player)game_ob.GetComponent(typeof(sc_player));
		weapon_type = new int[16];
		weapon_type[0] = 40;
		weapon_type[1] = 40;
		weapon_type[2] = 41;
		weapon_type[3] = 11;
		weapon_type[4] = 6;
		weapon_type[5] = 12;
		weapon_type[6] = 7;
		weapon_type[7] = 15;
		weapon_type[8] = 14;
		weapon_type[9] = 13;
		weapon_type[10] = 10;
		weapon_type[11] = 16;
		weapon_type[12] = 30;
		weapon_type[13] = 17;
		weapon_type[14] = 18;
		weapon_type[15] = 19;
		
		// Markers and child visibility are set up one second later through AfterStart, not during
		// Start.
		Invoke("AfterStart", 1);
	}
	
	public virtual void AfterStart () {
		ActivateMissions();
	}
	
	public virtual void Update () {	
		if(skipped == true){
		skip_time += Time.deltaTime;
		
		        if (skip_time >= 3) {
					label_2.gameObject.SetActive(false);
                      skip_time = 0;
                      skipped = false;
					button_skip.down_pressed = false;	
               }
		 }
	// Zeroes the x rotation every frame and keeps y and z, which holds the player upright.
	player.transform.rotation = Quaternion.Euler(new Vector3(0, player.eulerAngles.y, player.eulerAngles.z));
	// A mission starts only if a collider exists, this chain is not held, no mission is running,
	// and the trigger reports a contact.
	if(mission_collider && !misWait && !activate && ((sc_trigger)mission_collider.GetComponent(typeof(sc_trigger))).collision){
	Transform _object = ((sc_trigger)mission_collider.GetComponent(typeof(sc_trigger))).collision;
	// A vehicle driven by a player resolves to its driver, and otherwise a person resolves to its
	// root, so driving into the marker counts the same as walking in.
	if(((sc_vehicle)_object.root.GetComponent(typeof(sc_vehicle))) && ((sc_vehicle)_object.root.GetComponent(typeof(sc_vehicle))).driver && ((sc_man)((sc_vehicle)_object.root.GetComponent(typeof(sc_vehicle))).driver.GetComponent(typeof(sc_man))).player) _object = ((sc_vehicle)_object.root.GetComponent(typeof(sc_vehicle))).driver;
	else
	if(((sc_man)_object.root.GetComponent(typeof(sc_man))))
	_object = _object.root;
				
	if(((sc_man)_object.GetComponent(typeof(sc_man))) && ((sc_man)_object.GetComponent(typeof(sc_man))).player)
				  {				   
				  ActivateMission();
				  }
	          }		  
	// Skip advances without money or result label, and restart ends without advancing and without
	// the fail sound. Leaving the running state disables every button again.
	if(activate)
		{
		if(button_skip != null && button_skip.enabled == false) button_skip.enabled = true;	
		if(button_restart.enabled == false) button_restart.enabled = true;	
		if(button_skip != null && button_skip.IsDownPressed() == true)
				  {				   
				  MissionComplate(false, 0, true, false);
				  label_3.gameObject.SetActive(false);
				  }
		if(button_restart.IsDownPressed() == true)
				  {
				  MissionComplate(false, 0, false, true);
				  }
		if(button_skipChoise != null && button_skipChoise.enabled == false) button_skipChoise.enabled = true;	
		if(button_no != null && button_no.enabled == false) button_no.enabled = true;	
		if(button_restart.enabled == false) button_restart.enabled = true;	
		// skipChoise opens a confirm prompt made of the skip button, the no button and label_3,
		// and the no button closes that prompt.
		if(button_skipChoise != null && button_skipChoise.IsDownPressed() == true)
				  {			
				  button_no.down_pressed=false;
				  button_skip.gameObject.SetActive(true);
				  button_no.gameObject.SetActive(true);
				  label_3.gameObject.SetActive(true);
				  }
			if(button_no != null && button_no.IsDownPressed() == true)
				  {			
				  label_3.gameObject.SetActive(false);
				  button_no.gameObject.SetActive(false);
				  button_skip.gameObject.SetActive(false);
				  }

		if(button_restart.IsDownPressed() == true)
				  {
				  MissionComplate(false, 0, false, true);
				  }
		} else
			{
				if(button_restart.enabled == true) button_restart.enabled = false;
				if(button_skip != null && button_skip.enabled == true) button_skip.enabled = false;
				if(button_restart.enabled == true) button_restart.enabled = false;
			if(button_skipChoise != null && button_skipChoise.enabled == true) button_skipChoise.enabled = false;
				if(button_no != null && button_no.enabled == true) button_no.enabled = false;
			}
	
	if(help == true)
			   {
			   // The label is refilled from the current language each frame, so a language change
			   // shows at once, and it hides after 5 seconds.
			   label_0.text = text[game_sc.language];
			   help_timer += Time.deltaTime;	
			   
				 if (help_timer > 5) {
					 label_0.gameObject.SetActive(false);
                      help_timer = 0;
                      help = false;			   
					}
				}
	if(mission_end)
			 {
			 // Success shows entry 0 of the language's text_mc in green, failure shows entry 1 in
			 // red, and both hide after 5 seconds.
			 if(complete) {
			 			label_1.text = text_mc[game_sc.language].language[0];
			 			label_1.gui_style.normal.textColor = Color.green;
						} else {
							label_1.text = text_mc[game_sc.language].language[1];
							label_1.gui_style.normal.textColor = Color.red;
			 				}
			 misend_timer += Time.deltaTime;
				 if (misend_timer > 5) {
					 label_1.gameObject.SetActive(false);
                      misend_timer = 0;
                      mission_end = false;			   
					  }
			 }
	
		 // In test mode, M fails the running mission and N completes it with 5000 money.
		 if(test && activate && Input.GetKeyUp(KeyCode.M))
		 {
		 MissionComplate(false, 0, false, false);
		 }
		 if(test && activate && Input.GetKeyUp(KeyCode.N))
		 {
		 MissionComplate(true, 5000, false, false);
		 }
	}
	
	
	/// <summary>
	/// Relies on mission_script from ActivateMissions. When mission_num has no child,
	/// mission_collider stays null and Update never gets here.
	/// </summary>
	public virtual void ActivateMission () {
		objects.Clear();
		for(int i=0; i<MissionsList.Length; i++){
		MissionsList[i].game_sc.DeleteMinimapObject(MissionsList[i].mission_collider, null);
		
		if(TypeMission != MissionsList[i].TypeMission) MissionsList[i].misWait = true;
		}
		
		mission_script.SetEvent(0);
	
		activate = true;
	}
	
	/// <summary>
	/// Only the child at index mission_num stays active, and it must be named "Mission_" + index. A
	/// mission with no events gets no marker and stays inactive. If mission_num is at or past
	/// childCount, every child is disabled and no trigger is left to start one.
	/// </summary>
	public virtual void ActivateMissions () {
	mission_collider = null;
	for(int i=0; i<transform.childCount; i++)
		if(i==mission_num){
		mission_transform = transform.FindChild("Mission_" + i).transform;
		mission_script = (sc_mission)mission_transform.GetComponent(typeof(sc_mission));
		mission_collider = mission_transform.FindChild("collider");
		mission_points = mission_transform.FindChild("points");	
		  // A mission with no events gets no marker and is not activated.
		  if(mission_script.@event.Count > 0) {
		  
		  

		  if(TypeMission > 0)
		  game_sc.CreateMinimapObject(TypeMarkerMission, mission_collider, mission_collider.position);
		  else
		  game_sc.CreateMinimapObject(TypeMarkerMission, mission_collider, mission_collider.position);
		  
		  transform.GetChild(i).gameObject.SetActive(true);}
		} else transform.GetChild(i).gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Spawns a copy at _pos with Euler rotation _rot. A _minimap above 0 adds a marker of that
	/// type. The copy is recorded for cleanup.
	/// </summary>
	public virtual Transform CreateObject (Transform _object, Vector3 _pos, Vector3 _rot, int _minimap) {	
	
		Transform object_event = (Transform) Instantiate(_object, _pos, Quaternion.Euler(_rot));	
		if(_minimap >0) game_sc.CreateMinimapObject(_minimap, object_event, object_event.position);
		
		objects.Add(object_event);
		
		return object_event;
	}
	
	/// <summary>
	/// _index means success and _money is the reward. The skip branch first restores the player
	/// from a tank: it unparents, resets scale, re-enables collider, controller and physics, and
	/// swaps input and cameras.
	/// </summary>
	public virtual void MissionComplate (bool _index, int _money, bool _skip, bool _restart) {
	 if(_skip)
	 {
	 tankInput = GameObject.Find("TankInputManager");
	 TankCam = GameObject.Find("Main CameraTank");
	 Cam.tag = "MainCamera";
			player.transform.parent = null;
			player.transform.localScale = new Vector3(1,1,1);
			((CapsuleCollider)player.GetComponent(typeof(CapsuleCollider))).enabled = true;
			((sc_man)player.GetComponent(typeof(sc_man))).enabled = true;
			((Rigidbody)player.GetComponent(typeof(Rigidbody))).isKinematic = false;						
			((Rigidbody)player.GetComponent(typeof(Rigidbody))).useGravity = true;
			if(tankInput!=null) tankInput.SetActive(false);
			playerInput.SetActive(true);
			Cam.SetActive(true);
			if(TankCam!=null) TankCam.SetActive(false);
			
	 mission_num++;
	 // A skip wraps like a completion does.
	 if(mission_num > transform.childCount-1 && TypeMission > 0)	mission_num = 0;
	 PlayerPrefs.SetInt(TypeMission + "mission", mission_num);
	 label_2.gameObject.SetActive(true);
		 skipped = true;
	} 
	 else
	if(_index)
		{
		mission_num++;
		if(mission_num > transform.childCount-1 && TypeMission > 0)	mission_num = 0; 
		if(_money > 0) player_sc.MoneyAdd(_money);
		PlayerPrefs.SetInt(TypeMission + "mission", mission_num);
		if(sound_mc) AudioSource.PlayClipAtPoint(sound_mc, transform.position, 1.0f);
		} else if(!_restart && !_index && sound_mf) AudioSource.PlayClipAtPoint(sound_mf, transform.position, 1.0f);
	
	// All markers are wiped, then each listed chain recreates its own and is released from hold.
	game_sc.DeleteAllMinimapObject();
	for(int i=0; i<MissionsList.Length; i++){
	MissionsList[i].ActivateMissions();
	MissionsList[i].misWait = false;
	}
	
	// Only success or failure shows the result label.
	if(!_skip && !_restart) MissionEnd(_index);
	timer = 0;
	condition_0 = 0;
	point = null;
	activate = false; 	
	// Destroyed entries test false and are skipped. Living seated people leave their vehicle, lose
	// any gang boss and are flagged for deletion. Vehicles hide their health bar and are flagged.
	// Anything else is destroyed at once.
	for(int i=0; i<objects.Count; i++)
	if(objects[i])
	if(((sc_man)objects[i].GetComponent(typeof(sc_man)))) 
	{
	if(!((sc_man)objects[i].GetComponent(typeof(sc_man))).death && ((sc_man)objects[i].GetComponent(typeof(sc_man))).doing == "sit_vehicle") ((sc_man)objects[i].GetComponent(typeof(sc_man))).GoOutVehicle(); 
	if(((sc_band)objects[i].GetComponent(typeof(sc_band)))) ((sc_band)objects[i].GetComponent(typeof(sc_band))).boss = null;
	((sc_man)objects[i].GetComponent(typeof(sc_man))).dellete = true; 
	} 
	else if(((sc_vehicle)objects[i].GetComponent(typeof(sc_vehicle)))) {((sc_vehicle)objects[i].GetComponent(typeof(sc_vehicle))).health_bar = false;
	((sc_vehicle)objects[i].GetComponent(typeof(sc_vehicle))).dellete = true; 
	} else Destroy(objects[i].gameObject);
	
	mission_script.ClearEvents();
	objects.Clear();
	((sc_man)player.GetComponent(typeof(sc_man))).team = 0;
	this.label_timer.enabled = false;
	}
	
	public virtual void MissionEnd (bool _index) {
	label_1.gameObject.SetActive(true);
	complete = _index;
	misend_timer = 0;
	mission_end = true;
	}
	
	/// <summary>
	/// Draws a black copy, then a white copy 4 pixels right and down in a fixed 100 by 100 rect,
	/// giving a drop shadow. Unity GUI calls work only during OnGUI.
	/// </summary>
	public virtual void DrawText (Vector2 _position, string _text, GUIStyle _style) {
		GUI.color = Color.black;
	    GUI.Label (new Rect (_position.x, _position.y, 100, 100), _text, _style);
		GUI.color = Color.white;
		GUI.Label (new Rect (_position.x+4, _position.y+4, 100, 100), _text, _style);
	}
	
	/// <summary>
	/// Stores the text array, which Update indexes by game_sc.language. Each call restarts the
	/// 5-second display.
	/// </summary>
	public virtual void DrawHelp (string[] _text) {
	text = _text;
	label_0.gameObject.SetActive(true);
	help_timer = 0;
	help = true;
	}
	
	public virtual void Main(){}
}
