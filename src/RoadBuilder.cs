/*
 * Lets an editor user lay out a road network in the Unity scene, either as straight or bent roads
 * or as crossings, and keeps the graphs of car lanes and pedestrian points joined across pieces. A
 * build runs as a small state machine in `building`: CreateRoad starts a preview (0 to 1),
 * UpdateScene moves the preview after the cursor and snaps it to free sockets, the first
 * CreateRoadLine freezes it (1 to 2), and the second CreateRoadLine turns it into prefab pieces
 * and returns to 0. Free sockets in `socket` are the open ends that new pieces may join; RecSocket
 * links two of them and takes both off the list. CreateRoadMesh, CreateOneMesh and RecPatch are
 * later steps that build meshes, merge them by material and export the lane graphs into index
 * lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Editor component that owns every list of placed pieces, sockets and selections; it expects a
/// RoadBuilderObject on the same GameObject for prefabs and materials, and child objects named
/// RoadLine, Detals and ManPatches for placement.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class RoadBuilder : MonoBehaviour {
	/// <summary>
	/// Preview points of the road being dragged, one per road_scale of distance from center_point;
	/// each is an empty child GameObject that DeletePoints destroys.
	/// </summary>
	public List<Transform> road_point = new List<Transform>();
	
	/// <summary>
	/// Every placed road segment and crossing, used for mesh building, traffic grounding and full
	/// deletion.
	/// </summary>
	public List<Transform> road = new List<Transform>();
	/// <summary>
	/// Segments made by the last road commit only, in order from the start point; ConnectAllPoint
	/// joins neighbours in this list.
	/// </summary>
	public List<Transform> road_new = new List<Transform>();
	/// <summary>
	/// Segments of the last commit that received lanes (every patch_step-th plus the first and
	/// last); ConnectAllMotion links lanes between neighbours in this list.
	/// </summary>
	public List<Transform> road_patch = new List<Transform>();
	/// <summary>
	/// Lane points whose link lists RecPatch exports to point_car; DeletePatch removes a deleted
	/// road's points from it.
	/// </summary>
	public List<Transform> patch = new List<Transform>();
	public List<Transform> patch_man = new List<Transform>();
	
	/// <summary>
	/// Open sockets that a new piece may join; a socket leaves this list once RecSocket pairs it
	/// and may come back when its neighbour is deleted.
	/// </summary>
	public List<ClassRoadSocket> socket = new List<ClassRoadSocket>();
	/// <summary>
	/// One entry per committed road or crossing, holding its pieces and its two or more end
	/// sockets, so the whole group can be highlighted or deleted together.
	/// </summary>
	public List<ClassRoadSelect> road_select = new List<ClassRoadSelect>();
	/// <summary>
	/// Mesh objects made by CreateRoadMesh and not yet merged; CreateOneMesh empties it.
	/// </summary>
	public List<Transform> road_mesh = new List<Transform>();
	
	/// <summary>
	/// Scratch list refilled by ConnectManPatch with the pedestrian points found under ManPatches.
	/// </summary>
	public List<Transform> connect_man_point =  new List<Transform>();

	public int point_count=0;
	public int road_count=0;

	public bool can_build=false;
	public bool select=false;
	public bool select_mouse=false;
	public bool select_freez=false;
	public bool find_start_socket=false;
	public bool find_near_socket=false;
	public bool find_empty_point=false;
	public bool cross_sitting=false;
	public bool cross_rotate=false;
	public bool cross_T=false;
	public bool create_traffic=false;
	public bool delete_road_with_mesh=false;
	public bool create_man_point=false;
	public bool create_man=false;
	public bool draw=false;
	
	/// <summary>
	/// Build state: 0 idle, 1 preview follows the cursor, 2 preview frozen and waiting for the
	/// commit in CreateRoadLine.
	/// </summary>
	public int building=0;
	public int izgib=0;
	/// <summary>
	/// Either 1 or -1; -1 swaps which lane index (0 or 1) runs against and which with the road's
	/// point order in the lane linking methods.
	/// </summary>
	public int direction=1;
	public int road_width=0;
	public int cross_width=0;
	public int road_scale=0;
	public int ray_cast=0;
	public int ray_cast_down1=0;
	public int ray_cast_down2=0;
	public int select_num=0;
	public int select_range=0;
	public int motion=0;
	public int motion2=0;
	public int motion_point1=0;
	public int motion_point2=0;
	public int motion_point2_1=0;
	public int motion_point2_2=0;
	/// <summary>
	/// Spacing, in segments, between segments that receive lanes; the first and last segment always
	/// receive them as well.
	/// </summary>
	public int patch_step=0;
	public int man_point_distance=0;
	public int man_point_width=0;
	public int cmp_distance=0;
	public int material=0;
	public int material_length=0;
	public int traffic=0;
	public int traffic_length=0;
	
	public float road_height=0.0f;
	public float cross_angle=0.0f;
	
	/// <summary>
	/// Either "ROAD" or "CROSS"; chooses which branch of CreateRoad, UpdateScene and CreateRoadLine
	/// runs.
	/// </summary>
	public string now_build="ROAD";
	public string direction_string="Right";
	
	/// <summary>
	/// Pivot of the preview: the road is laid along its local Z axis, and it is turned each frame
	/// to face the cursor.
	/// </summary>
	private Transform center_point;
	private Transform road_mesh_ob;
	private Transform cross;
	
	private ClassRoadSocket start_socket;
	private ClassRoadSocket near_socket;
	
	/// <summary>
	/// Finds or creates the CenterPoint child and the scene-wide RoadMesh root, which CreateOneMesh
	/// uses as the parent of merged meshes; later methods assume both exist.
	/// </summary>
	public virtual void Awake(){
	    center_point = transform.FindChild("CenterPoint");
	    if(!center_point){
	        center_point = new GameObject("CenterPoint").transform;
	        center_point.parent = transform;
	    }
	    
	    // The root is found by name in the whole scene, so all builders share one RoadMesh object.
	    if(GameObject.Find("RoadMesh")) road_mesh_ob=GameObject.Find("RoadMesh").transform;
	    if(!road_mesh_ob){
	        road_mesh_ob = new GameObject("RoadMesh").transform;
	    }
	}

	/// <summary>
	/// Draws the editor preview only while `draw` is set: road outline, lane arrows, the chosen
	/// start and near sockets, lane points with no links, and the selected road.
	/// </summary>
	public virtual void OnDrawGizmos(){
		if(draw == true){
			if(building!=0){
				//Узел
				Gizmos.color = Color.blue;
				Gizmos.DrawWireSphere(center_point.position+new Vector3(0,1,0), 2);
				Gizmos.DrawLine(center_point.transform.position+new Vector3(0,1,0),TerrainPosition()+new Vector3(0,1,0));
				
				//Дорога
				int count=0;
				for (int i=0; i<road_point.Count; i++){
					if(i<road_point.Count-1 && road_point[i]){
						Gizmos.color=Color.green;
						Gizmos.DrawLine(road_point[i].transform.TransformPoint(Vector3.right * road_width)+new Vector3(0,1,0),road_point[i+1].transform.TransformPoint(Vector3.right * road_width)+new Vector3(0,1,0));
						Gizmos.DrawLine(road_point[i].transform.TransformPoint(Vector3.left * road_width)+new Vector3(0,1,0),road_point[i+1].transform.TransformPoint(Vector3.left * road_width)+new Vector3(0,1,0));
						Gizmos.DrawLine(road_point[i].transform.TransformPoint(Vector3.left * road_width)+new Vector3(0,1,0),road_point[i].transform.TransformPoint(Vector3.right * road_width)+new Vector3(0,1,0));
						
						
						Gizmos.color = Color.yellow;
						// Arrow end index, patch_step points ahead and clamped to the last point;
						// with 10 points, patch_step 3 and i 8, it gives 9.
						int _count=i+patch_step;
						if(_count >= road_point.Count) _count=road_point.Count-1;
						
						count++;
						
						// Same counting as CreateRoadLine, so arrows appear on exactly the
						// segments that will get lanes.
						if(count == patch_step || i==0 || i== road_point.Count-2){
							count=0;
							for (int mmm=1; mmm<=motion; mmm++){
								int direct = direction*2;
								if(mmm>1){
									direct = -direction*2;
									Gizmos.color=Color.white;
								}
								// Lane centre offset across the road in whole-number arithmetic;
								// with road_width 4 and motion 2, lane 1 sits at -4+4-2 = -2 and
								// lane 2 at -4+8-2 = 2.
								float _dir = - road_width + road_width*2/motion*mmm-road_width*2/motion/2;
								Gizmos.DrawLine(road_point[i].transform.TransformPoint(Vector3.left * _dir),road_point[_count].transform.TransformPoint(Vector3.left * _dir));
								// The two arrow-head strokes leave the lane end at 30 either side
								// of the point's yaw plus 90, with length direction*2; lanes after
								// the first draw with the sign flipped.
								Gizmos.DrawLine(road_point[_count].transform.TransformPoint(Vector3.left * _dir),RotPos(road_point[_count].transform.TransformPoint(Vector3.left * _dir),90+road_point[_count].transform.eulerAngles.y + 30,direct));
								Gizmos.DrawLine(road_point[_count].transform.TransformPoint(Vector3.left * _dir),RotPos(road_point[_count].transform.TransformPoint(Vector3.left * _dir),90+road_point[_count].transform.eulerAngles.y - 30,direct));
							}
						}
					}
				}
			}
			
			//Стартовый сокет
			if (find_start_socket && start_socket!=null && start_socket.socket){
				Gizmos.color=Color.red;
				Gizmos.DrawWireSphere(start_socket.socket.position, 3);
			}
			
			//Ближний сокет
			if (find_near_socket && near_socket!=null && near_socket.socket){
				Gizmos.color=Color.red;
				Gizmos.DrawWireSphere(near_socket.socket.position, 3);
			}	
			
			//Пустые точки
			if(find_empty_point){	
				Gizmos.color = Color.magenta;	
				for(int i=0; i < patch.Count; i++){
					// Magenta marks lane points that carry no outgoing links, so gaps in the lane
					// graph show up.
					if(patch[i] && patch[i].GetComponent(typeof(sc_rb_point)) && ((sc_rb_point)patch[i].GetComponent(typeof(sc_rb_point))).point.Count <= 0) Gizmos.DrawWireSphere(patch[i].position,2);
				}		
			}
			
			//Выбранная дорога
			if (select == true && road_select.Count > 0){
				Gizmos.color = Color.blue;
				if(select_freez == true) Gizmos.color = Color.cyan;				
                // Cyan instead of blue means the selection is frozen and will not follow the
                // mouse.
                for (int i=0; i<road_select[select_num].road.Count; i++) if (road_select[select_num].road[i]) Gizmos.DrawWireSphere(road_select[select_num].road[i].position, 3);
			}
		}	
	} 
	
	/// <summary>
	/// Copies the sizes of the material and traffic light arrays from RoadBuilderObject so the
	/// inspector can bound its choices.
	/// </summary>
	public virtual void UpdateInspector(){
		RoadBuilderObject objects = (RoadBuilderObject)GetComponent(typeof(RoadBuilderObject));
		material_length = objects.material.Length;
		traffic_length = objects.traffic_light.Length;
	}

	/// <summary>
	/// Called per editor refresh: moves the preview while building is 1, tracks the road nearest
	/// the cursor while selecting, and picks the start socket (when idle) or the near socket (while
	/// building).
	/// </summary>
	public virtual void UpdateScene(){
		if(building==1){
			//Узел
			center_point.rotation = Quaternion.LookRotation(TerrainPosition() - center_point.transform.position); 
			float dis = Vector3.Distance(center_point.transform.position, TerrainPosition());
			
			//Строительство
			if(now_build=="ROAD"){
				// Grows or shrinks the preview by one point per call; with road_scale 10 and 3
				// points, a distance of 30 adds a fourth and a distance under 20 removes the
				// third.
				if(dis >= road_point.Count * road_scale) CreateRoadPoint();
				if(dis < (road_point.Count-1) * road_scale){
						DestroyImmediate(road_point[road_point.Count-1].gameObject);
						road_point.RemoveAt(road_point.Count-1);
				}		
			
				// Integer division: 5 points give a center of 2 and 4 points also give 2.
				float center =  road_point.Count/2;
				for (int i=0; i<road_point.Count; i++){
					// Each point looks at the next one; the last has no next, so it keeps the
					// direction from the one before.
					if(i<road_point.Count-1 && road_point[i]) road_point[i].rotation = Quaternion.LookRotation(road_point[i+1].position - road_point[i].position);
					else if(i > 0) 	road_point[i].rotation = Quaternion.LookRotation(road_point[i].position - road_point[i-1].position);
				
					//Изгиб дороги
					float val = (float)16/(road_point.Count / (center - Mathf.Abs(i - center)));
					// Lateral bend that is zero at index 0 and largest mid-road; with 5 points and
					// izgib 10, index 2 gives val 6.4 and an offset of about 10.5 - 2 = 8.5, index
					// 1 or 3 gives val 3.2 and about 6.5.
					float val1 = (Mathf.Sqrt(val)/ (((val * val)/200)+1)) * izgib /2 - (izgib/5) * Mathf.Ceil(val/1000);
					// X is the sideways bend and Z the distance along the pivot, so the road keeps
					// its length while it bends.
					road_point[i].transform.position = center_point.TransformPoint(new Vector3(val1, 0, road_scale * i));
					
					//Терраин
					road_point[i].transform.position = new Vector3(road_point[i].transform.position.x, SetPointOfTirrein(i), road_point[i].transform.position.z);
				}
			}
			
			//Пересечение
			if(now_build=="CROSS" && cross){
				// While rotating freely the crossing only copies the pivot's yaw; it is set when
				// no start socket was found at CreateRoad.
				if(cross_rotate){
					cross.eulerAngles = new Vector3(cross.eulerAngles.x, center_point.eulerAngles.y, cross.eulerAngles.z);
				}else{				
					if(find_start_socket && start_socket!=null && cross){
						float _width=0;
						// The pivot's yaw, in 0 to 360, picks which crossing arm meets the start
						// socket; for example a yaw of 100 gives cross_angle 90 and an offset of
						// road_width plus twice cross_width.
						if(center_point.eulerAngles.y >= -0 && center_point.eulerAngles.y < 90){
							cross_angle=0;
							_width = cross_width + (road_width*2);
						}
                        else if (center_point.eulerAngles.y >= 90 && center_point.eulerAngles.y < 180){
							cross_angle=90;
							_width = road_width + (cross_width*2);
						}
                        else if (center_point.eulerAngles.y >= 180 && center_point.eulerAngles.y < 270){
							cross_angle=180;
							_width = cross_width + (road_width*2);
						}
                        else if (cross_T && center_point.eulerAngles.y >= 270){
							cross_angle=180;
							_width = cross_width + (road_width*2);
						}
                        else if (center_point.eulerAngles.y >= 270){
							cross_angle=270;
							_width = road_width + (cross_width*2);
						}
						// The crossing is pushed out along the socket's forward axis so the chosen
						// arm ends at the socket.
						cross.position = start_socket.socket.TransformPoint(Vector3.forward * _width);
			
						//Поднять на землю
						RaycastHit hit; 	
						// A ray from 50 above, 100 long, drops the crossing to the ground; without
						// a hit the height is kept.
						if( Physics.Raycast (cross.position+new Vector3(0, 50, 0), new Vector3(0, -1, 0), out hit, 100) ){ 
                            cross.position = new Vector3(cross.position.x, hit.point.y, cross.position.z);
						}
						// Final yaw is the socket's yaw plus the arm angle, which CreateRoadLine
						// later maps to the socket index to join.
						cross.eulerAngles = new Vector3(cross.eulerAngles.x, start_socket.socket.eulerAngles.y + cross_angle, cross.eulerAngles.z);
					}
				}	
			}
		}
		
		//Выбор дороги
		if(select == true){
			// Picks the selection whose first piece is nearest the cursor; with no entries
			// select_num stays 0.
			if (select_mouse == true && select_freez == false){
				float dist=0;
				float _dist=100000;
				int num=0;
				select_num=0;
				for (int i=0; i<road_select.Count; i++){
					if(road_select[i].road_ob){
						dist = Vector3.Distance(road_select[i].road_ob.position, TerrainPosition());
						if(dist < _dist){
							_dist=dist;
							num=i;
						}
					}
				}
				if(road_select.Count > 0) select_num=num;
			}
		}	
			
		// Only when idle, so the socket chosen at CreateRoad stays fixed during the drag.
		if(find_start_socket && building==0){
			float dist=0;
			float _dist=100000;
			ClassRoadSocket num=null;
			start_socket=null;
			for (int i=0; i<socket.Count; i++){
				if(socket[i]!=null && socket[i].socket){
					dist = Vector3.Distance(socket[i].socket.position, TerrainPosition());
					if(dist < _dist){
						_dist=dist;
						num=socket[i];
					}
				}
			}
			if(num != null) start_socket=num;
		}
		// Looks for a socket just ahead of the last preview point to join the road's far end to.
		if (find_near_socket && road_point.Count > 0 && building==1){
			near_socket=null;
			Transform _road=road_point[road_point.Count-1].transform;
			Vector3 _normal = new Vector3(0,0,0);
			if(road_point.Count > 1) _normal = Quaternion.LookRotation(_road.position - road_point[road_point.Count-2].transform.position).eulerAngles;
			
			for (int i=0; i<socket.Count; i++){
				if(socket[i]!=null && socket[i].socket){
					float dist = Vector3.Distance(socket[i].socket.transform.position, _road.position);
					// Distance window, with road_scale 10, of more than 5 and at most 20;
					// road_scale/2 is whole-number division.
					if(dist <= road_scale * 2 && dist > road_scale/2){
						Vector3 normal = Quaternion.LookRotation(socket[i].socket.position - _road.position).eulerAngles;
						// The socket must lie within 20 of the road's heading; a heading of 10 and
						// a socket bearing 350 differ by 340, wrapped to 20, which fails. A later
						// match replaces an earlier one.
						if (Angle180(normal - _normal, true).y < 20) near_socket=socket[i];
					}
				}
			}
		}
	}

	//Создать дорогу
	public virtual bool CreateRoad(){
		// Works as a toggle: while building it cancels the preview and returns to idle, otherwise
		// it starts a preview at the start socket or the cursor. It always returns false.
		if (building!=0){
			if (now_build=="ROAD") DeletePoints();
			if(now_build=="CROSS" && cross){
				cross_rotate=false;
				DestroyImmediate(cross.gameObject);
			}
			building=0;
			return false;
		}else{
			// Starting on the start socket makes the first preview point lie exactly on it.
			if(find_start_socket && start_socket!=null) center_point.transform.position = start_socket.socket.position;
            else center_point.transform.position=TerrainPosition();
		
			building=1;
			if (now_build=="CROSS"){
                // The crossing prefab is the first entry of cross_line, or of cross_line_T for a T
                // crossing.
                Transform _cross = ((RoadBuilderObject)GetComponent(typeof(RoadBuilderObject))).cross_line[0];
                if (cross_T == true) _cross = ((RoadBuilderObject)GetComponent(typeof(RoadBuilderObject))).cross_line_T[0];
				cross = (Transform)Instantiate(_cross);
				cross.position=center_point.position;
				((sc_rb_cross)cross.GetComponent(typeof(sc_rb_cross))).GetWidth(road_width, cross_width);
                // Without a start socket there is nothing to align to, so the crossing follows the
                // pivot's yaw.
                if (!find_start_socket || start_socket == null) cross_rotate = true;
			}

			return false;
		}
	}

	//Создать дорогу
	public virtual bool CreateRoadLine(){
		// On its first call it freezes the preview (1 to 2) and flips select_freez; on the second
		// it builds the pieces, links them to sockets and returns to idle. It always returns
		// false.
		if(building == 2){
			ClassRoadSelect select_line = new ClassRoadSelect();
			//Создать дорогу
			if (now_build == "ROAD"){
				road_new.Clear();
				sc_rb_roadline road_line1=null;
				// Segments join pairs of points, so one point alone makes none.
				if(road_point.Count > 1){
					road_select.Add(select_line);
					road_patch.Clear();
					int count=0;
					for (int i=0; i<road_point.Count-1; i++){
						// Each segment is a road_line prefab at its preview point, turned only
						// about Y so it lies flat.
						Transform road_piece = (Transform)Instantiate(((RoadBuilderObject)GetComponent(typeof(RoadBuilderObject))).road_line[0], road_point[i].position, Quaternion.Euler(0, road_point[i].eulerAngles.y, 0));
						road_line1=(sc_rb_roadline)road_piece.GetComponent(typeof(sc_rb_roadline));
						road_piece.parent = transform.FindChild("RoadLine");
						
						road_line1.width = road_width; //Ширина дороги
						road_line1.scale = road_scale; //Длина дороги
						road_line1.material = material; //Материал
						road_line1.motion_count = motion; //Кол-во участков
						road_line1.point_count1 = motion_point1; //Кол-во Точек
						road_line1.point_count2 = motion_point2; //Кол-во точек (доп. участок)
						((sc_rb_road)road_piece.GetComponent(typeof(sc_rb_road))).GetWidth(road_width, road_scale); //Выставить высоту и ширину дороги
						
						//Терраин
						UpPointTirrein(road_piece);
						DownPointTirrein(road_piece);
						road.Add(road_piece);
						road_new.Add(road_piece);
						select_line.road.Add(road_piece);
						if(i == 0) select_line.road_ob=road_piece;
											
						count++;
						// With patch_step 3 and 8 points (7 segments), segments 0, 3 and 6 receive
						// lanes: 0 as the first, 3 when the counter reaches 3, 6 as the last.
						if(count == patch_step || i==0 || i==road_point.Count-2){
							count=0;
							// Lane point counts per lane: lane 0 gets motion_point1, lane 1
							// motion_point2, any further lanes 0.
							int[] mot = new int[motion];
							if(motion > 0) mot[0] = motion_point1;
							if(motion > 1) mot[1] = motion_point2;
							((sc_rb_road)road_piece.GetComponent(typeof(sc_rb_road))).CreateMotion(0, mot, this);
							
							//Выбранные точки
							road_patch.Add(road_piece);
							if(create_man_point) CreateManPoint(road_piece);
						}
					}
						
					//Соеденить дороги
					ConnectAllPoint();
					// Must run after the loop, since both joins need every new segment and its
					// lanes in place.
					ConnectAllMotion();
				}
				
				// Preview points are no longer needed once the segments exist.
				DeletePoints();
				// A preview of one point makes no segment, so there is nothing to place or join.
				if(road_new.Count == 0){ building=0; return false; }
			
				//Рекомендованные узлы
				sc_rb_roadline road_line_start=(sc_rb_roadline)road_new[0].GetComponent(typeof(sc_rb_roadline));
				// The start end of the road is socket 1 of its first segment and the far end
				// socket 0 of its last; both are recorded for later deletion.
				sc_rb_roadline road_line_end=(sc_rb_roadline)road_new[road_new.Count-1].GetComponent(typeof(sc_rb_roadline));
				select_line.socket.Add(road_line_start.socket[1]);
				select_line.socket.Add(road_line_end.socket[0]);
				
				// A chosen start socket is joined; otherwise the open end goes to the free socket
				// list.
				if(find_start_socket && start_socket!=null){
			        RecSocket(road_line_start.socket[1], start_socket);
			        ConnectMotion(road_line_start.socket[1], start_socket);
			        ConnectManPoint(road_line_start.socket[1], start_socket);
				}else{
					socket.Add(road_line_start.socket[1]);
				}
				
				// Same for the far end with the near socket; note the argument order of the joins
				// is reversed here compared with the start end.
				if(find_near_socket && near_socket!=null){
					RecSocket(road_line_end.socket[0], near_socket);
					ConnectMotion(near_socket, road_line_end.socket[0]);
					ConnectManPoint(near_socket, road_line_end.socket[0]);
				}else{
					socket.Add(road_line_end.socket[0]);
				}
			}
			
			//Создать пресечение
			if (now_build=="CROSS"){
				// All crossing sockets become free first; the one joined to the start socket is
				// then taken off again by RecSocket.
				select_line = new ClassRoadSelect();
				cross_rotate=false;
				if (cross){
					road_select.Add(select_line);
					select_line.road.Add(cross);
					select_line.road_ob=cross;
					sc_rb_roadline cross_line=(sc_rb_roadline)cross.GetComponent(typeof(sc_rb_roadline));
					cross_line.material = material; //Материал
					
					//Терраин
					UpPointCrossTirrein(cross);
					// Crossing arms are levelled before the general edge and underside grounding.
					UpPointTirrein(cross);
					DownPointTirrein(cross);
					
					cross.parent = transform.FindChild("RoadLine");
					road.Add(cross);
					for(int i=0; i < cross_line.socket.Count; i++){
						socket.Add(cross_line.socket[i]);
						select_line.socket.Add(cross_line.socket[i]);
					}
					
					// Lanes must exist before they can be linked.
					CreateMotionCross();
					ConnectMotionCross();
					if(create_man_point) CreateManPoint(cross);
					
					//Точки стыковки
					if(find_start_socket && start_socket!=null){
						// Maps the arm angle chosen in UpdateScene to the crossing socket that
						// faces the start socket: 0 to 1, 90 to 2, 180 to 0, 270 to 3.
						int socket_num=0;
						if(cross_angle == 0) socket_num = 1;
                        else if (cross_angle == 90) socket_num = 2;
                        else if (cross_angle == 180) socket_num = 0;
                        else if (cross_angle == 270) socket_num = 3;
                        RecSocket(cross_line.socket[socket_num], start_socket);
                        ConnectMotion(cross_line.socket[socket_num], start_socket);
                        ConnectManPoint(cross_line.socket[socket_num], start_socket);
					}
				}
			}
			
			building=0;	
			return false;
		}else{
			// Only a running preview freezes; toggling select_freez lets the same call fix or
			// release a selection.
			if(building==1) building=2;
			if(select) select_freez = !select_freez;
			return false;
		}
	}

	//Создать точку дороги
	public virtual void CreateRoadPoint(){
		// A new unnamed preview point parented to the builder; UpdateScene sets its place and
		// turn.
		GameObject tmp_object = new GameObject();
		tmp_object.name = "road_point";
		tmp_object.transform.parent = transform;
		road_point.Add(tmp_object.transform);
	}

	public virtual void RoadOfTerrain(){
	}

	//Создать меш
	public virtual void CreateRoadMesh(){
		// Builds a mesh only for pieces that have none, so repeated calls add just the new pieces;
		// the prefab comes from road_mesh at the piece's own road_mesh_ob index.
		for (int i=0; i<road.Count; i++){
			if(road[i]){
				sc_rb_roadline _road=(sc_rb_roadline)road[i].GetComponent(typeof(sc_rb_roadline));
				//Создать дорогу
				if(!_road.road_mesh){
					// The mesh is placed on the piece, then DiformVertices reshapes it and the
					// piece keeps a reference for later merging.
					_road.road_mesh = (Transform)Instantiate(((RoadBuilderObject)GetComponent(typeof(RoadBuilderObject))).road_mesh[_road.road_mesh_ob], road[i].position, road[i].rotation);
					_road.road_mesh.parent = transform;
					((sc_rb_road_mesh)_road.road_mesh.GetComponent(typeof(sc_rb_road_mesh))).DiformVertices(road[i]);
					((sc_rb_road_mesh)_road.road_mesh.GetComponent(typeof(sc_rb_road_mesh))).road_line= road[i];
					AplyMaterials(_road.road_mesh, road[i]);
					road_mesh.Add(_road.road_mesh);
				}	
			}
		}	
	}

	//Объеденить дороги
	public virtual void CreateOneMesh(){   	
		// Merges all unmerged road meshes into one object per call. Each mesh's "road" child is
		// moved under a new parent, grouped by shared material and combined, then the old objects
		// are destroyed and the result is put under RoadMesh.
		if(road_mesh.Count > 0){
   		    GameObject _parent_object = new GameObject();
   		    _parent_object.name = "road_mesh";
   		    _parent_object.transform.position = road_mesh[0] ? road_mesh[0].position : Vector3.zero;
   		    	
   		    //Все объекты
			Transform[] meshes = new Transform[road_mesh.Count];
    		for (int i = 0; i < road_mesh.Count; i++){
    		    if(road_mesh[i]){
    		        // The mesh of a road deleted with its mesh kept is combined without a road to mark.
    		        if(((sc_rb_road_mesh)road_mesh[i].GetComponent(typeof(sc_rb_road_mesh))).road_line){
        		        sc_rb_roadline road=(sc_rb_roadline)((sc_rb_road_mesh)road_mesh[i].GetComponent(typeof(sc_rb_road_mesh))).road_line.GetComponent(typeof(sc_rb_roadline));
    		            road.road_mesh=_parent_object.transform;
    		            road.one_mesh=true;
    		        }
    		        // Only the child named "road" is merged; it must exist on each mesh prefab.
    		        Transform mesh_ob = road_mesh[i].FindChild("road");
        			mesh_ob.parent = _parent_object.transform;
        			meshes[i] = mesh_ob;
    			}	
    		}

			bool applyToDisabledRenderers = false;
			// Collected after the reparenting above, so only the moved "road" objects are
			// combined.
			Component[] filters = _parent_object.GetComponentsInChildren(typeof(MeshFilter));
			Matrix4x4 myTransform = _parent_object.transform.worldToLocalMatrix;
	
			Hashtable materialToMesh = new Hashtable();
	
			// Collect all meshes that needs to be combined
			for (int i = 0; i < filters.Length; i++){
				MeshFilter filter = (MeshFilter)filters[i];
				Renderer curRenderer = filters[i].renderer;
				MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();
				instance.mesh  = filter.sharedMesh;
				if (curRenderer != null && curRenderer.enabled && instance.mesh != null){
					// Vertices are brought into the parent's local space so the combined mesh sits
					// where the parts were.
					instance.transform = myTransform * filter.transform.localToWorldMatrix;

					Material[] materials = curRenderer.sharedMaterials;
					for (int m = 0; m < materials.Length; m++){
						// A mesh with fewer submeshes than materials reuses its last submesh; one
						// submesh and two materials both use index 0.
						instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);

						ArrayList objects = (ArrayList) materialToMesh[materials[m]];
						if (objects != null){
							objects.Add(instance);
						}else{
							objects = new ArrayList ();
							objects.Add(instance);
							materialToMesh.Add(materials[m], objects);
						}
					}
					// Only renderers that were enabled and had a mesh are merged and then hidden.
					curRenderer.enabled = false;
				}
			}

			// One combined mesh per distinct material.
			foreach (DictionaryEntry de in materialToMesh){
				ArrayList elements = (ArrayList) de.Value;
				MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

				// We have a maximum of one material, so just attach the mesh to our own game object
				if(materialToMesh.Count == 1){
					// Make sure we have a unique copy of the mesh, swap new mesh to the child game object 
					if((MeshFilter)_parent_object.GetComponent(typeof(MeshFilter))== null){
						// With a single material the parent itself carries the mesh and renderer.
						_parent_object.AddComponent(typeof(MeshFilter));
					}
					if(!_parent_object.GetComponent("MeshRenderer")){
						_parent_object.AddComponent("MeshRenderer");
					}
					MeshFilter filter = (MeshFilter)_parent_object.GetComponent(typeof(MeshFilter));
					filter.mesh = MeshCombineUtility.Combine(instances, applyToDisabledRenderers);
					_parent_object.renderer.material = (Material)de.Key;

					_parent_object.renderer.enabled = true;
				// We have multiple materials to take care of, build one mesh / gameobject for each material
				// and parent it to this object
				}else{
					// With several materials each gets its own child object, which also gets a
					// collider.
					GameObject curGO = new GameObject("Combined mesh");
					curGO.transform.parent = _parent_object.transform;
					curGO.transform.localScale = Vector3.one;
					curGO.transform.localRotation = Quaternion.identity;
					curGO.transform.localPosition = Vector3.zero;
					curGO.AddComponent(typeof(MeshFilter));
					curGO.AddComponent("MeshRenderer");
					curGO.renderer.material = (Material)de.Key;
					MeshFilter filter = (MeshFilter)curGO.GetComponent(typeof(MeshFilter));
					filter.mesh = MeshCombineUtility.Combine(instances, applyToDisabledRenderers);
					curGO.AddComponent(typeof(MeshCollider));
				}
			}

			// Get rid of the old meshes
			// A mesh already destroyed left its slot empty.
			for (int i = 0; i < meshes.Length; i++){
				if(meshes[i]) DestroyImmediate(meshes[i].gameObject);
			}		
			// Destroys the emptied mesh objects and clears road_mesh, so a later CreateRoadMesh
			// will not rebuild these pieces while their road_mesh field points at the merged
			// parent.
			DeleteRoadMesh();
			_parent_object.transform.parent=road_mesh_ob;
		}
		// Runs even with nothing merged, placing every crossing's traffic objects on the ground.
		OnGroundTrafficAll();
	}
	
	//Соеденить все дороги
	public virtual void ConnectAllPoint(){
		// Snaps each segment's socket 0 points onto the next segment's socket 1 points so the
		// pieces meet, and records the neighbour and its socket index on both ends.
		for (int i=0; i<road_new.Count; i++){
			//Привязать к низу
			if(i < road_new.Count-1){
				// Precondition: the next segment's socket 1 has at least as many points as this
				// socket 0.
				for (int j=0; j<((sc_rb_roadline)(road_new[i].GetComponent(typeof(sc_rb_roadline)))).socket[0].road_point.Count; j++){
                    ((sc_rb_roadline)(road_new[i].GetComponent(typeof(sc_rb_roadline)))).socket[0].road_point[j].position = ((sc_rb_roadline)(road_new[i + 1].GetComponent(typeof(sc_rb_roadline)))).socket[1].road_point[j].position;
				}
			}

			//Рекомендованные узлы
            sc_rb_roadline _road=(sc_rb_roadline)road_new[i].GetComponent(typeof(sc_rb_roadline));
            if (i < road_new.Count-1){
				// Socket 0 faces the next segment's socket 1 and socket 1 faces the previous
				// segment's socket 0.
				_road.socket[0].near_road=road_new[i+1];
				_road.socket[0].near_socket=1;
			}
            if (i>0){
				_road.socket[1].near_road=road_new[i-1];
				_road.socket[1].near_socket=0;
			}						
		}
	}
	
	//Соеденить дороги сокета
	public virtual void ConnectPoint(ClassRoadSocket _socket1, ClassRoadSocket _socket2){
        // Copies _socket2's point positions onto _socket1; when both sockets carry the same number
        // they face each other, so the order is mirrored. With 3 points, 0 takes 2, 1 takes 1, 2
        // takes 0.
        for (int j = 0; j < _socket1.road_point.Count; j++) {
            if(_socket1.num != _socket2.num) _socket1.road_point[j].position=_socket2.road_point[j].position;
            else _socket1.road_point[j].position=_socket2.road_point[Math.Abs(j-(_socket1.road_point.Count-1))].position;
        }
	}

	//Соеденить обочину
	public virtual void ConnectMotion(ClassRoadSocket _socket1, ClassRoadSocket _socket2){
        // Adds lane links between the two pieces' lines named by the sockets; nothing happens when
        // either piece has no lines.
        if (((sc_rb_roadline)(_socket1.road.GetComponent(typeof(sc_rb_roadline)))).road_line.Count > 0 && ((sc_rb_roadline)(_socket2.road.GetComponent(typeof(sc_rb_roadline)))).road_line.Count > 0){
            ClassRoadLine road_line1 = ((sc_rb_roadline)(_socket1.road.GetComponent(typeof(sc_rb_roadline)))).road_line[_socket1.road_line];
            ClassRoadLine road_line2 = ((sc_rb_roadline)(_socket2.road.GetComponent(typeof(sc_rb_roadline)))).road_line[_socket2.road_line];
            int socket1 = 0;
            int socket2 = 1;
            int longest;
            int num1;
            int num2;
            // direction -1 swaps which lane feeds from line1 to line2 and which the other way.
            if (direction == -1)
            {
                socket1 = 1;
                socket2 = 0;
            }
            // Only the lanes that both lines have are joined.
            for (int i = 0; i < road_line1.motion.Count && i < road_line2.motion.Count; i++)
            {
                int _t1 = road_line1.motion[i].point.Count;
                int _t2 = road_line2.motion[i].point.Count;
                if (_t1 > _t2)
                {
                    longest = _t1;
                }
                else
                {
                    longest = _t2;
                }
                // Runs to the longer lane and clamps the shorter one's index to its last point;
                // with 3 and 2 points, step 2 pairs point 2 with point 1.
                for (int j = 0; j < longest; j++)
                {
                    num1 = j;
                    num2 = j;
                    if (num1 > _t1 - 1) num1 = _t1 - 1;
                    if (num2 > _t2 - 1) num2 = _t2 - 1;
                    // The same indexes kept within the mirrored lanes, which may hold another count.
                    int num1m = Math.Min(j, road_line1.motion[Math.Abs(i - (road_line1.motion.Count - 1))].point.Count - 1);
                    int num2m = Math.Min(j, road_line2.motion[Math.Abs(i - (road_line2.motion.Count - 1))].point.Count - 1);
                    // Different socket numbers mean the pieces run the same way, so lane i joins
                    // lane i with the same point order.
                    if (_socket1.num != _socket2.num)
                    {
                        if (i == socket1) ((sc_rb_point)road_line1.motion[i].point[num1].GetComponent(typeof(sc_rb_point))).point.Add(road_line2.motion[i].point[num2]);
                        if (i == socket2) ((sc_rb_point)road_line2.motion[i].point[num2].GetComponent(typeof(sc_rb_point))).point.Add(road_line1.motion[i].point[num1]);
                    }
                    else
                    {
                        // Equal socket numbers mean the pieces face each other, so a lane joins
                        // the mirrored lane (motion count - 1 - i) with reversed point order; only
                        // the socket1 lane is handled here.
                        if (i == socket1 && _socket1.num == 1)
                        {
                            ((sc_rb_point)road_line1.motion[i].point[num1].GetComponent(typeof(sc_rb_point))).point.Add(road_line2.motion[Math.Abs(i - (road_line2.motion.Count - 1))].point[Math.Abs(num2m - (road_line2.motion[Math.Abs(i - (road_line2.motion.Count - 1))].point.Count - 1))]);
                            ((sc_rb_point)road_line2.motion[i].point[num2].GetComponent(typeof(sc_rb_point))).point.Add(road_line1.motion[Math.Abs(i - (road_line1.motion.Count - 1))].point[Math.Abs(num1m - (road_line1.motion[Math.Abs(i - (road_line1.motion.Count - 1))].point.Count - 1))]);
                        }
                        if (i == socket1 && _socket1.num == 0)
                        {
                            ((sc_rb_point)road_line1.motion[Math.Abs(i - (road_line1.motion.Count - 1))].point[num1m].GetComponent(typeof(sc_rb_point))).point.Add(road_line2.motion[i].point[Math.Abs(num2 - (road_line2.motion[i].point.Count - 1))]);
                            ((sc_rb_point)road_line2.motion[Math.Abs(i - (road_line2.motion.Count - 1))].point[num2m].GetComponent(typeof(sc_rb_point))).point.Add(road_line1.motion[i].point[Math.Abs(num1 - (road_line1.motion[i].point.Count - 1))]);
                        }
                    }
                }
				
			}
		}
	}

	//Соеденить обочину всех
	public virtual void ConnectAllMotion(){
		// Links the lanes of one committed road across road_patch: lane socket1 runs backwards
		// (direction -1, each point links to the previous patch) and lane socket2 forwards (links
		// to the next patch).
		int socket1=0;
		int socket2=1;
		if(direction == -1){
			socket1=1;
			socket2=0;
		}	
		
		for (int i=0; i < road_patch.Count; i++){
      	    sc_rb_roadline road=(sc_rb_roadline)road_patch[i].GetComponent(typeof(sc_rb_roadline));
			// Patches with fewer lanes than the index skip that lane entirely.
			if(road.road_line[0].motion.Count > socket1){
				road.road_line[0].motion[socket1].direction=-1;
				if(i > 0){
			        sc_rb_roadline road2=(sc_rb_roadline)road_patch[i-1].GetComponent(typeof(sc_rb_roadline));
					for( int j=0; j < road.road_line[0].motion[socket1].point.Count; j++){
						((sc_rb_point)road.road_line[0].motion[socket1].point[j].GetComponent(typeof(sc_rb_point))).point.Add(road2.road_line[0].motion[socket1].point[j]);
					}
				}			
			}

			// Point j links to point j of the neighbour, so neighbouring patches need at least as
			// many points in that lane.
			if(road.road_line[0].motion.Count > socket2){
				road.road_line[0].motion[socket2].direction=1;
				if(i < road_patch.Count-1){
			        sc_rb_roadline road2=(sc_rb_roadline)road_patch[i+1].GetComponent(typeof(sc_rb_roadline));
					for( int j=0; j < road.road_line[0].motion[socket2].point.Count; j++){
						((sc_rb_point)road.road_line[0].motion[socket2].point[j].GetComponent(typeof(sc_rb_point))).point.Add(road2.road_line[0].motion[socket2].point[j]);
					}
				}
			}
			// Pedestrian points are linked both ways between neighbouring patches, pairing point 0
			// with 0 and 1 with 1.
			if(i < road_patch.Count-1 && create_man_point){
				sc_rb_roadline road1=(sc_rb_roadline)road_patch[i].GetComponent(typeof(sc_rb_roadline));
				sc_rb_roadline road2=(sc_rb_roadline)road_patch[i+1].GetComponent(typeof(sc_rb_roadline));
				((sc_rb_man_point)road1.point_man[0].GetComponent(typeof(sc_rb_man_point))).point.Add(road2.point_man[0]);
				((sc_rb_man_point)road1.point_man[1].GetComponent(typeof(sc_rb_man_point))).point.Add(road2.point_man[1]);
				((sc_rb_man_point)road2.point_man[0].GetComponent(typeof(sc_rb_man_point))).point.Add(road1.point_man[0]);
				((sc_rb_man_point)road2.point_man[1].GetComponent(typeof(sc_rb_man_point))).point.Add(road1.point_man[1]);
			}
		}
	}
	
	
	//Соеденить обочину пересечения
	public virtual void ConnectMotionCross(){
		if(cross){
      	    sc_rb_roadline _cross=(sc_rb_roadline)cross.GetComponent(typeof(sc_rb_roadline));
        	ConnectMotionCrossLine(0,1);
        	
        	//Если 4 дороги
        	if(_cross.socket.Count > 3) ConnectMotionCrossLine(2,3);
			
			//Соеденить своими буферами
        	if(_cross.socket.Count > 3) ConnectMotionCrossMotion(0,3,0,0,false,0);
        	ConnectMotionCrossMotion(1,2,1,1,false,0);
        	
        	//Соеденить между дорогами
        	//Дорога 1
			ConnectMotionCrossMotion(2,0, 0,1,true,0);
			if(_cross.socket.Count > 3) ConnectMotionCrossMotion(3,1, 1,0,true,0);
        	
        	//Дорога 2
			ConnectMotionCrossMotion(0,2, 0,1,true,1);
			if(_cross.socket.Count > 3) ConnectMotionCrossMotion(1,3, 1,0,true,1);
			ConnectMotionCrossMotion(2,1,0,0,false,1);
			if(_cross.socket.Count > 3) ConnectMotionCrossMotion(3,0, 1,1,false,1);
		}		
	}
	
	//Обчоины пересечения внутри линии
	public virtual void ConnectMotionCrossLine(int _line1, int _line2){
		// Links the straight-through lanes of two opposite lines: lane 0 points of _line1 link to
		// _line2 (both set to direction -1), lane 1 points of _line2 link to _line1 (direction 1).
		sc_rb_roadline _cross=(sc_rb_roadline)cross.GetComponent(typeof(sc_rb_roadline));
        for (int i = 0; i < _cross.road_line[_line1].motion.Count; i++) {
            for (int j = 0; j < _cross.road_line[_line1].motion[i].point.Count; j++) {
                if (i == 0) {
                    ((sc_rb_point)_cross.road_line[_line1].motion[i].point[j].GetComponent(typeof(sc_rb_point))).point.Add(_cross.road_line[_line2].motion[i].point[j]);
                    _cross.road_line[_line1].motion[i].direction = -1;
                    _cross.road_line[_line2].motion[i].direction = -1;
                }
                if (i == 1){
                    ((sc_rb_point)_cross.road_line[_line2].motion[i].point[j].GetComponent(typeof(sc_rb_point))).point.Add(_cross.road_line[_line1].motion[i].point[j]);
                    _cross.road_line[_line2].motion[i].direction = 1;
                    _cross.road_line[_line1].motion[i].direction = 1;
                }
            }
		}
	}

	//Обчоины пересечения
	public virtual bool ConnectMotionCrossMotion(int _line1, int _line2, int _motion1, int _motion2, bool _invert, int _direction){
		// Adds one turn link from a chosen end of a lane on _line1 to a lane on _line2. It returns
		// false when either lane index is missing and also at the end.
		sc_rb_roadline _cross=(sc_rb_roadline)cross.GetComponent(typeof(sc_rb_roadline));
		
		if(_cross.road_line[_line1].motion.Count <= _motion1 || _cross.road_line[_line2].motion.Count <= _motion2) return false;
			
		int _way=0;
		int _t1 = _cross.road_line[_line1].motion[_motion1].point.Count;
		int _t2 = _cross.road_line[_line2].motion[_motion2].point.Count;
		if(_t1 > _t2){
			_way = _t1;
		}else{
			_way = _t2;
		}
		
		int w1=0;
		int w2=0;
		int r1=0;
		int r2=0;
		
		// Runs to the longer lane, but only one point of _line1 matches the end chosen below.
		for (int j=0; j < _way; j++){
			w1=j;
			w2=j;
			
			//Если первая линия
			if(_line1 == 0 || _line1 == 2){
				r1=0;
				r2 = _t1-1;
			}

			//Если вторая линия
			if(_line1 == 1 || _line1 == 3){
				r2=0;
				r1 = _t1-1;
			}
			
			if(_t1 == 1 || (_t1 > 1 && ((w1==r1 && _direction == 0) || (w1==r2 && _direction == 1)))){
				if(w1 > _t1-1) w1=_t1-1;
				if(w2 > _t2-1) w2=_t2-1;
				if(_invert && _t1 > 1 && _t2 > 1) w2 = Math.Abs(w2-(_t2-1));
				((sc_rb_point)_cross.road_line[_line1].motion[_motion1].point[w1].GetComponent(typeof(sc_rb_point))).point.Add(_cross.road_line[_line2].motion[_motion2].point[w2]);
			}	
		}
		return false;
	}

	//Соеденить точки тротуара для пешеходова
	public virtual bool ConnectManPoint(ClassRoadSocket _socket1, ClassRoadSocket _socket2){
        // Returns false without linking when pedestrian points are off or either socket's first
        // point lacks the component; it returns false in every case.
        if(!create_man_point || !((sc_rb_man_point)((sc_rb_roadline)_socket1.road.GetComponent(typeof(sc_rb_roadline))).point_man[_socket1.man_point[0]].GetComponent(typeof(sc_rb_man_point))) || !((sc_rb_man_point)((sc_rb_roadline)_socket2.road.GetComponent(typeof(sc_rb_roadline))).point_man[_socket2.man_point[0]].GetComponent(typeof(sc_rb_man_point)))) return false;
	
        sc_rb_roadline _road1=(sc_rb_roadline)_socket1.road.GetComponent(typeof(sc_rb_roadline));
        sc_rb_roadline _road2=(sc_rb_roadline)_socket2.road.GetComponent(typeof(sc_rb_roadline));
        int _point=0;
        int _point1=1;
        // Facing sockets (same number) cross the pair: point 0 of one links to point 1 of the
        // other.
        if (_socket1.num == _socket2.num){
            _point=1;
            _point1=0;
        }

        ((sc_rb_man_point)_road1.point_man[_socket1.man_point[0]].GetComponent(typeof(sc_rb_man_point))).point.Add(_road2.point_man[_socket2.man_point[_point]]);
        ((sc_rb_man_point)_road1.point_man[_socket1.man_point[1]].GetComponent(typeof(sc_rb_man_point))).point.Add(_road2.point_man[_socket2.man_point[_point1]]);

        ((sc_rb_man_point)_road2.point_man[_socket2.man_point[0]].GetComponent(typeof(sc_rb_man_point))).point.Add(_road1.point_man[_socket1.man_point[_point]]);
        ((sc_rb_man_point)_road2.point_man[_socket2.man_point[1]].GetComponent(typeof(sc_rb_man_point))).point.Add(_road1.point_man[_socket1.man_point[_point1]]);				

        return false;
	}

	//Создать обочины в пересечении
	public virtual void CreateMotionCross(){
		// Creates the lanes of each crossing arm, then the traffic lights or road signs.
		if(cross){
			int _count=motion;
			int _count_point=motion_point1;
			int _count_point2=motion_point2;
			for (int i=0; i < ((sc_rb_roadline)cross.GetComponent(typeof(sc_rb_roadline))).socket.Count; i++){
				// Arms 0 and 1 use the main lane settings; arms 2 and over use motion2 and its
				// point counts, so the crossing road may differ.
				if(i > 1){
					_count=motion2;		
					_count_point=motion_point2_1;
					_count_point2=motion_point2_2;
				}
				int[] mot = new int[_count];
				if(_count > 0) mot[0] = _count_point;
				if(_count > 1) mot[1] = _count_point2;
				((sc_rb_cross)cross.GetComponent(typeof(sc_rb_cross))).CreateMotion(i, mot, this);
			}
		}
		
		//Привязать светофоры или дорожные знаки к пересечениям
		if(create_traffic) ((sc_rb_cross)cross.GetComponent(typeof(sc_rb_cross))).CreateTraffic(this, ((RoadBuilderObject)GetComponent(typeof(RoadBuilderObject))).traffic_light[traffic], transform.FindChild("Detals"));
		else ((sc_rb_cross)cross.GetComponent(typeof(sc_rb_cross))).CreateZnak(this, ((RoadBuilderObject)GetComponent(typeof(RoadBuilderObject))), 0, transform.FindChild("Detals"));
	}
	
	//Привязать сокеты
	public virtual void RecSocket(ClassRoadSocket _socket1, ClassRoadSocket _socket2){
        // Joins two open ends: snaps _socket1's points onto _socket2's, stores each as the other's
        // neighbour and takes both off the free list.
        ConnectPoint(_socket1, _socket2);
		_socket1.near_road=_socket2.road;
		_socket1.near_socket=_socket2.index;
        _socket2.near_road=_socket1.road;
        _socket2.near_socket=_socket1.index;
		socket.Remove(_socket1);
		socket.Remove(_socket2);
	}
	
	//Тиррейн точек дороги
	public virtual void DownPointTirrein(Transform _road){
		// Drops each underside point to the ground with a ray starting ray_cast_down2 above it and
		// ray_cast_down1 long; a point without a hit keeps its height.
		sc_rb_roadline road=(sc_rb_roadline)_road.GetComponent(typeof(sc_rb_roadline));
		for (int i=0; i < road.point_down.Length; i++){	
			RaycastHit hit; 
			if( Physics.Raycast (road.point_down[i].position+new Vector3(0,ray_cast_down2,0), new Vector3(0, -1, 0), out hit, ray_cast_down1) ){
                road.point_down[i].position = new Vector3(road.point_down[i].position.x, hit.point.y, road.point_down[i].position.z);
			}
		}
	}
	
	//Тиррейн верхних точек дороги
	public virtual void UpPointTirrein(Transform _road){
		// Raises each socket's top edge to the higher ground under its first two edge points plus
		// road_height, and moves the lower points by the same amount; requires at least two points
		// in road_point1.
		sc_rb_roadline road=(sc_rb_roadline)_road.GetComponent(typeof(sc_rb_roadline));
		float _height1=0;
        float _height2=0;
		
		for (int i=0; i < road.socket.Count; i++){
			_height1=HeightestPosition(road.socket[i].road_point1[0].position, road.socket[i].road_point1[1].position);	
			for (int j=0; j < road.socket[i].road_point1.Count; j++){
                // The vertical gap between upper and lower point is kept; an upper point at 5 and
                // lower at 4 raised to 8 gives 8 and 7.
                _height2=road.socket[i].road_point1[j].position.y - road.socket[i].road_point2[j].position.y;

                road.socket[i].road_point1[j].position = new Vector3(road.socket[i].road_point1[j].position.x, _height1, road.socket[i].road_point1[j].position.z);
                road.socket[i].road_point2[j].position = new Vector3(road.socket[i].road_point2[j].position.x, _height1 - _height2, road.socket[i].road_point2[j].position.z);
                road.socket[i].socket.position = new Vector3(road.socket[i].socket.position.x, _height1, road.socket[i].socket.position.z);
			}
		}
	}

	//Тиррейн верхних точек пересечения
	public virtual void UpPointCrossTirrein(Transform _cross){
		// Raises the four crossing corners: pass 0 finds the highest corner, pass 1 the highest
		// other corner, and those two decide which pair of corners takes the top height.
		sc_rb_cross cross=(sc_rb_cross)_cross.GetComponent(typeof(sc_rb_cross));	
		RaycastHit hit; 
		int num1=0;
		int num2=0;
		float _height=0;
		float _max=-5000;
        float _max1 = -5000;
		// A corner without a ray hit reuses the height of the corner before it, or 0 for the
		// first.
		for(int j=0; j < 2; j++){
			for(int i=0; i < cross.point_up.Length; i++){
				//Луч сверху для расчета
				if( Physics.Raycast (cross.point_up[i].position+new Vector3(0,ray_cast,0), new Vector3(0, -1, 0), out hit, ray_cast*2) ){
					_height=hit.point.y+road_height;
				}
				if(_height > _max && j == 0){
					num1=i;
					_max=_height;
				}
				if(_height > _max1 && j == 1 && i != num1){
					num2=i;
					_max1=_height;
				}
			}
		}
		
		// Logs the indexes of the two highest corners.
		Debug.Log(string.Empty+num1);
		Debug.Log(string.Empty+num2);
		//Если обе дороги той-же высоты
		if((num1==0 && num2==1) || (num1==2 && num2==3)){
            // The pairs are set by which two corners came out highest; any other combination, such
            // as 0 with 3, leaves all corners unchanged.
            cross.point_up[0].position = new Vector3(cross.point_up[0].position.x, _max, cross.point_up[0].position.z);
            cross.point_up[2].position = new Vector3(cross.point_up[2].position.x, _max, cross.point_up[2].position.z);
            cross.point_up[1].position = new Vector3(cross.point_up[1].position.x, _max1, cross.point_up[1].position.z);
            cross.point_up[3].position = new Vector3(cross.point_up[3].position.x, _max1, cross.point_up[3].position.z);
		}
		else if((num1==1 && num2==0) || (num1==3 && num2==2)){
            cross.point_up[1].position = new Vector3(cross.point_up[1].position.x, _max, cross.point_up[1].position.z);
            cross.point_up[3].position = new Vector3(cross.point_up[3].position.x, _max, cross.point_up[3].position.z);
            cross.point_up[0].position = new Vector3(cross.point_up[0].position.x, _max1, cross.point_up[0].position.z);
            cross.point_up[2].position = new Vector3(cross.point_up[2].position.x, _max1, cross.point_up[2].position.z);
		}
		else if((num1==0 && num2==2) || (num1==1 && num2==3)){
			cross.point_up[0].position = new Vector3(cross.point_up[0].position.x, _max, cross.point_up[0].position.z);
            cross.point_up[1].position = new Vector3(cross.point_up[1].position.x, _max, cross.point_up[1].position.z);
            cross.point_up[2].position = new Vector3(cross.point_up[2].position.x, _max1, cross.point_up[2].position.z);
            cross.point_up[3].position = new Vector3(cross.point_up[3].position.x, _max1, cross.point_up[3].position.z);
		}
		else if((num1==2 && num2==0) || (num1==3 && num2==1)){
			cross.point_up[2].position = new Vector3(cross.point_up[2].position.x, _max, cross.point_up[2].position.z);
            cross.point_up[3].position = new Vector3(cross.point_up[3].position.x, _max, cross.point_up[3].position.z);
            cross.point_up[0].position = new Vector3(cross.point_up[0].position.x, _max1, cross.point_up[0].position.z);
            cross.point_up[1].position = new Vector3(cross.point_up[1].position.x, _max1, cross.point_up[1].position.z);
		}
	}

	//Тиррейн верхних точек дороги
	public virtual float HeightestPosition(Vector3 _position1, Vector3 _position2){
		// Ground height under the higher of two points plus road_height; a miss counts as height
		// 0.
		RaycastHit hit; 
		float _height=0;
		float _height1=0;
		float _height2=0;
		if( Physics.Raycast (_position1+new Vector3(0,ray_cast,0), new Vector3(0, -1, 0), out hit, ray_cast*2) ) _height1=hit.point.y;
		if( Physics.Raycast (_position2+new Vector3(0,ray_cast,0), new Vector3(0, -1, 0), out hit, ray_cast*2) ) _height2=hit.point.y;
		if(_height1 > _height2) _height=_height1; else _height=_height2;
		return _height+road_height;
	}

	//Тиррейн в точке
	public virtual float SetPointOfTirrein(int _point){
		// Same rule at the left and right edges of a preview point, road_width to each side, used
		// to place the preview on the ground.
		RaycastHit hit; 
		float _height = 0;
		float _height1 = 0;
		float _height2 = 0;
        if (Physics.Raycast(road_point[_point].TransformPoint(Vector3.right * road_width) + new Vector3(0, ray_cast, 0), new Vector3(0, -1, 0), out hit, ray_cast * 2)) _height1 = hit.point.y;
        if (Physics.Raycast(road_point[_point].TransformPoint(Vector3.left * road_width) + new Vector3(0, ray_cast, 0), new Vector3(0, -1, 0), out hit, ray_cast * 2)) _height2 = hit.point.y;

        if (_height1 > _height2) _height = _height1; else _height = _height2;
        return _height+road_height;
	}
	
	//Позиция курсора
	public virtual Vector3 TerrainPosition(){
        // Cursor position on scene colliders seen by the current camera; with no camera or no hit
        // it returns the zero vector.
        Event e = Event.current;
        Vector3 _pos = new Vector3();

        if (Camera.current != null)
        {
            Camera cam = Camera.current;
            RaycastHit hit = new RaycastHit();
            // Screen Y runs upward while event Y runs downward, so it is flipped, with a fixed
            // offset of 25.
            Ray ray = cam.ScreenPointToRay(new Vector2(e.mousePosition.x, (Screen.height) - (e.mousePosition.y + 25)));
            if (Physics.Raycast(ray, out hit, Mathf.Infinity)) _pos = hit.point;
        }
		
		return _pos;
	}
	
	//Позиция пересечения дорог
	public virtual void CrossPosition(Vector2 _pos){
		// Moves the crossing by _pos.x on X and _pos.y on Z.
		if(cross){
            cross.position = new Vector3(cross.position.x + _pos.x, cross.position.y, cross.position.z);
            cross.position = new Vector3(cross.position.x, cross.position.y, cross.position.z + _pos.y);
		}
	}
	
	//Рекомендованные высоты
	public virtual void RecPatch(){
		// Exports the lane and pedestrian graphs to the sc_patches component on the object named
		// Game, replacing its lists with index-based entries.
		sc_patches patches=(sc_patches)GameObject.Find("Game").GetComponent(typeof(sc_patches));
		Transform objects=transform.FindChild("ManPatches");
		Transform objects_old=transform.FindChild("ManPatchesOld");
		
		if(objects && objects_old){
			// Children are copied before reparenting, since moving a child changes the child
			// indexes.
			Transform[] tmp = new Transform[objects.childCount];
			for (int i=0; i < objects.childCount; i++){
				tmp[i]=objects.GetChild(i);
				if(objects.GetChild(i).GetComponent(typeof(sc_rb_man_point))) patch_man.Add(objects.GetChild(i));
				else if(objects.GetChild(i).childCount>0){
					for (int j=0; j < objects.GetChild(i).childCount; j++){
						if(objects.GetChild(i).GetChild(j).GetComponent(typeof(sc_rb_man_point))) patch_man.Add(objects.GetChild(i).GetChild(j));
					}
				}
			}
			for (int i=0; i < tmp.Length; i++) if(tmp[i]) tmp[i].parent=objects_old;
		}
		
		// Both lists are rebuilt from scratch, so a point's index is its place in the new list.
		patches.point_car.Clear();
		patches.point_man.Clear();
		for (int i=0; i<patch.Count; i++){
            ClassPointCar _patch = new ClassPointCar();
			if(patch[i]){
				((sc_rb_point)(patch[i].GetComponent(typeof(sc_rb_point)))).index=patches.point_car.Count;
				// Both the scene point and the exported entry take the same index, which the link
				// pass below reads.
				_patch.index=patches.point_car.Count;
				_patch._position = patch[i].position;
				patches.point_car.Add(_patch);
			}
		}
		
		for (int i=0; i<patch.Count; i++){
          // Destroyed entries and links are passed over; each point's index is its place in point_car.
          if(!patch[i]) continue;
          sc_rb_point _point=(sc_rb_point)(patch[i].GetComponent(typeof(sc_rb_point)));
  	      for(int j=0; j < _point.point.Count; j++){
				if(_point.point[j]) patches.point_car[_point.index].near_point.Add(((sc_rb_point)_point.point[j].GetComponent(typeof(sc_rb_point))).index);
			}
		}

		// Pedestrian points, including those taken from ManPatches above, get the same indexing.
		for (int i=0; i<patch_man.Count; i++){
            ClassPointMan _patch = new ClassPointMan();
			if(patch_man[i]){
				((sc_rb_man_point)(patch_man[i].GetComponent(typeof(sc_rb_man_point)))).index=patches.point_man.Count;
				_patch.index=patches.point_man.Count;
				_patch._position=patch_man[i].position;
				// The distance is stored as a whole number, dropping any fraction.
				_patch.distance=(int)((sc_rb_man_point)(patch_man[i].GetComponent(typeof(sc_rb_man_point)))).distance;
				_patch.create=((sc_rb_man_point)(patch_man[i].GetComponent(typeof(sc_rb_man_point)))).create;
				_patch.door=((sc_rb_man_point)(patch_man[i].GetComponent(typeof(sc_rb_man_point)))).door;
				patches.point_man.Add(_patch);
			}
		}
		
		for (int i=0; i<patch_man.Count; i++){
          if(!patch_man[i]) continue;
          sc_rb_man_point _point=(sc_rb_man_point)(patch_man[i].GetComponent(typeof(sc_rb_man_point)));
  	      for(int j=0; j < _point.point.Count; j++){
				if(_point.point[j]) patches.point_man[_point.index].near_point.Add(((sc_rb_man_point)_point.point[j].GetComponent(typeof(sc_rb_man_point))).index);
			}
		}
	}
	
	//Создать точки для пешеходов на тротуаре
	public virtual void CreateManPoint(Transform _road){
        // Gives a road or crossing pedestrian points: sets their width through the road or
        // crossing script, adds a point component to each point_man and registers it in patch_man.
        sc_rb_roadline _line=(sc_rb_roadline)_road.GetComponent(typeof(sc_rb_roadline));
        if(_road.GetComponent(typeof(sc_rb_road))) ((sc_rb_road)_road.GetComponent(typeof(sc_rb_road))).GetManPointWidth(road_width+man_point_width);
        if(_road.GetComponent(typeof(sc_rb_cross))) ((sc_rb_cross)_road.GetComponent(typeof(sc_rb_cross))).GetManPointWidth(road_width, cross_width, man_point_width);
        _line.have_point_man=true;
		// Each call adds a new component, so it is meant to run once per piece.
		for (int i=0; i<_line.point_man.Length; i++){
	        sc_rb_man_point _man=(sc_rb_man_point)_line.point_man[i].gameObject.AddComponent(typeof(sc_rb_man_point));
			_man.distance=man_point_distance;
			_man.create=create_man;
			patch_man.Add(_line.point_man[i]);
		}
		//Подключить
        if(_road.GetComponent(typeof(sc_rb_cross)) && cross_T == true){
			((sc_rb_man_point)(_line.point_man[0].GetComponent(typeof(sc_rb_man_point)))).point.Add(_line.point_man[2]);
			((sc_rb_man_point)(_line.point_man[2].GetComponent(typeof(sc_rb_man_point)))).point.Add(_line.point_man[0]);
		}
	}

	//Соеденить точки тротуара для пешеходова
	public virtual void ConnectManPatch(){
		// Joins the pedestrian points under ManPatches with the generated ones in patch_man by
		// horizontal distance.
		Transform objects=transform.FindChild("ManPatches");
		float _dist=0;
		connect_man_point.Clear();
		if(objects){
			for (int i=0; i < objects.childCount; i++){
				if(objects.GetChild(i).GetComponent(typeof(sc_rb_man_point))) connect_man_point.Add(objects.GetChild(i));
				else if(objects.GetChild(i).childCount>0){
					for (int j=0; j < objects.GetChild(i).childCount; j++){
						if(objects.GetChild(i).GetChild(j).GetComponent(typeof(sc_rb_man_point))) connect_man_point.Add(objects.GetChild(i).GetChild(j));
					}
				}
			}
			//Очистить лишние
			for (int i=0; i < connect_man_point.Count; i++){
				if(connect_man_point[i] &&  connect_man_point[i].GetComponent(typeof(sc_rb_man_point))){
					// Walking backwards, a removal never shifts an entry that is still to be checked.
					for (int p=((sc_rb_man_point)connect_man_point[i].GetComponent(typeof(sc_rb_man_point))).point.Count-1; p >= 0; p--){
						if(!((sc_rb_man_point)connect_man_point[i].GetComponent(typeof(sc_rb_man_point))).point[p]) ((sc_rb_man_point)connect_man_point[i].GetComponent(typeof(sc_rb_man_point))).point.RemoveAt(p);
					}
				}
			}
			
			//Соеденить
			for (int i=0; i < connect_man_point.Count; i++){
				// Any existing link is removed before the test, so repeated calls never add
				// duplicates and far pairs lose old links.
				for (int p=0; p < patch_man.Count; p++){
					if(connect_man_point[i] && patch_man[p] && connect_man_point[i].GetComponent(typeof(sc_rb_man_point)) && patch_man[p].GetComponent(typeof(sc_rb_man_point))){
						((sc_rb_man_point)(connect_man_point[i].GetComponent(typeof(sc_rb_man_point)))).point.Remove(patch_man[p]);
						((sc_rb_man_point)(patch_man[p].GetComponent(typeof(sc_rb_man_point)))).point.Remove(connect_man_point[i]);
						// Height is ignored; points at (0,y,0) and (3,y,4) are 5 apart and link
						// when cmp_distance is over 5.
						_dist=Vector3.Distance(new Vector3(connect_man_point[i].position.x,0,connect_man_point[i].position.z), new Vector3(patch_man[p].position.x,0,patch_man[p].position.z));
						if(_dist < cmp_distance){
							((sc_rb_man_point)(connect_man_point[i].GetComponent(typeof(sc_rb_man_point)))).point.Add(patch_man[p]);
							((sc_rb_man_point)(patch_man[p].GetComponent(typeof(sc_rb_man_point)))).point.Add(connect_man_point[i]);
						}
					}
				}
			}
		}
	}

	//Присвоить материалы
	public virtual void AplyMaterials(Transform _transform, Transform _road){
		// Picks two materials for a mesh from the chosen set: for a road, a surface chosen by lane
		// layout plus material2; for a crossing, material2 plus material_cross in the other slot.
		RoadBuilderObject build=(RoadBuilderObject)GetComponent(typeof(RoadBuilderObject));
		sc_rb_roadline road = (sc_rb_roadline)(_road.GetComponent(typeof(sc_rb_roadline)));
		Material[] mat = new Material[2];
		int num=0;
		if(!_road.GetComponent(typeof(sc_rb_cross))){
			// Lane layout table: one lane of 1, 2 or 3 points gives 0, 1 or 5; two lanes give 1
			// (1,1), 4 (2,2), 6 (3,3), 3 (1,2) and 2 (2,1). Other layouts stay 0.
			if(road.motion_count == 1){
                if (road.point_count1 == 1) num = 0;
                else if (road.point_count1 == 2) num = 1;
                else if (road.point_count1 == 3) num = 5;
			}else if(road.motion_count == 2) {
                if (road.point_count1 == 1 && road.point_count2 == 1) num = 1;
                else if (road.point_count1 == 2 && road.point_count2 == 2) num = 4;
                else if (road.point_count1 == 3 && road.point_count2 == 3) num = 6;
                else if (road.point_count1 == 1 && road.point_count2 == 2) num = 3;
                else if (road.point_count1 == 2 && road.point_count2 == 1) num = 2;
			}
			// An index past the set's list falls back to its first surface.
			if (num > build.material[road.material].material1.Count-1) num=0;
			mat[0]=build.material[road.material].material1[num];
			mat[1]=build.material[road.material].material2;
		}else{	
			// Slots are swapped compared with roads.
			mat[1]=build.material[road.material].material_cross;
			mat[0]=build.material[road.material].material2;
		}
        ((sc_rb_road_mesh)_transform.GetComponent(typeof(sc_rb_road_mesh))).AplyMaterials(mat);
	}

	//Создать светофоры
	public virtual void CreateTrafficLight(){
		// Rebuilds the traffic lights of the selected crossing; it does nothing unless the
		// selection's first piece is a crossing.
		if(select && road_select.Count > 0 && road_select[select_num].road.Count > 0 && road_select[select_num].road[0] && road_select[select_num].road[0].GetComponent(typeof(sc_rb_cross))){
			sc_rb_cross _cross = (sc_rb_cross)road_select[select_num].road[0].GetComponent(typeof(sc_rb_cross));
			for (int i=0; i < _cross.traffic.Length; i++) if(_cross.traffic[i]) DestroyImmediate(_cross.traffic[i].gameObject);
			_cross.CreateTraffic(this, ((RoadBuilderObject)GetComponent(typeof(RoadBuilderObject))).traffic_light[traffic], transform.FindChild("Detals"));
		
			//Terrain
			OnGroundTrafficLight(road_select[select_num].road[0]);
		}
	}

	//Создать дорожные знаки
	public virtual void CreateZnak(){
		// Same as CreateTrafficLight but with road signs.
		if(select && road_select.Count > 0 && road_select[select_num].road.Count > 0 && road_select[select_num].road[0] && road_select[select_num].road[0].GetComponent(typeof(sc_rb_cross))){
			sc_rb_cross _cross = (sc_rb_cross)road_select[select_num].road[0].GetComponent(typeof(sc_rb_cross));
			for (int i=0; i < _cross.traffic.Length; i++) if(_cross.traffic[i]) DestroyImmediate(_cross.traffic[i].gameObject);
			_cross.CreateZnak(this, ((RoadBuilderObject)GetComponent(typeof(RoadBuilderObject))), 0,transform.FindChild("Detals"));
			
			//Terrain
			OnGroundTrafficLight(road_select[select_num].road[0]);
		}
	}

	//Установить светофор на терраин
	public virtual void OnGroundTrafficLight(Transform _transform){
        // Sets each traffic object on the ground below it, with a ray from 2 above and 50 long.
        sc_rb_cross cross = (sc_rb_cross)_transform.GetComponent(typeof(sc_rb_cross));
        RaycastHit hit;
        for (int i = 0; i < cross.traffic.Length; i++){
            if (cross.traffic[i] && Physics.Raycast(cross.traffic[i].position + new Vector3(0, 2, 0), new Vector3(0, -1, 0), out hit, 50)){
                cross.traffic[i].position = new Vector3(cross.traffic[i].position.x, hit.point.y, cross.traffic[i].position.z);
            }
        }
	}

	//На терраин для всех
	public virtual void OnGroundTrafficAll(){
		// Grounds traffic objects of every crossing, used after merging meshes.
		for (int i=0; i<road.Count; i++) if(road[i] && road[i].GetComponent(typeof(sc_rb_cross))) OnGroundTrafficLight(road[i]);
	}
	
	//Удалить пустые участки обочины
	public virtual void DeleteEmptyMotion(ClassRoadSocket _socket){
		// Removes links to destroyed points from the lane points of the socket's line, walking
		// backwards so removal keeps indexes valid.
		if(((sc_rb_roadline)_socket.road.GetComponent(typeof(sc_rb_roadline))).road_line.Count > 0){
            ClassRoadLine _line = ((sc_rb_roadline)_socket.road.GetComponent(typeof(sc_rb_roadline))).road_line[_socket.road_line];
			for (int i=0; i < _line.motion.Count; i++){
				for (int j=0; j < _line.motion[i].point.Count; j++){
					sc_rb_point _point = (sc_rb_point)_line.motion[i].point[j].GetComponent(typeof(sc_rb_point));
					for (int k=_point.point.Count-1; k >= 0; k--) if(!_point.point[k]) _point.point.RemoveAt(k);
				}
			}
		}
	}
	
	//Удалить участки обочины
	public virtual void DeleteSelectMotion(ClassRoadSocket _socket){
		// Destroys every lane point object of the socket's line.
		if(((sc_rb_roadline)_socket.road.GetComponent(typeof(sc_rb_roadline))).road_line.Count > 0){
			ClassRoadLine _line = ((sc_rb_roadline)_socket.road.GetComponent(typeof(sc_rb_roadline))).road_line[_socket.road_line];
			for (int i=0; i < _line.motion.Count; i++){
				for (int j=0; j < _line.motion[i].point.Count; j++) DestroyImmediate(_line.motion[i].point[j].gameObject);
			}
		}
	}

	//Очистить пустые точки тротуара
	public virtual void RemoveEmptyManPoint(Transform _road){
        // Removes links to destroyed pedestrian points, in reverse order.
        sc_rb_roadline _line=(sc_rb_roadline)_road.GetComponent(typeof(sc_rb_roadline));
		for (int i=0; i < _line.point_man.Length; i++){
			if(_line.point_man[i].GetComponent(typeof(sc_rb_man_point))){
				for (int j=((sc_rb_man_point)(_line.point_man[i].GetComponent(typeof(sc_rb_man_point)))).point.Count-1; j >= 0; j--){
					if(!((sc_rb_man_point)_line.point_man[i].GetComponent(typeof(sc_rb_man_point))).point[j]) ((sc_rb_man_point)_line.point_man[i].GetComponent(typeof(sc_rb_man_point))).point.RemoveAt(j);
				}
			}
		}
	}

	/// <summary>
	/// Takes a piece's pedestrian points out of patch_man without destroying them.
	/// </summary>
	public virtual void RemoveManPoint(Transform _road){
		for(int i=0; i < ((sc_rb_roadline)_road.GetComponent(typeof(sc_rb_roadline))).point_man.Length; i++) patch_man.Remove(((sc_rb_roadline)_road.GetComponent(typeof(sc_rb_roadline))).point_man[i]);
	}

	//Удалить точки дороги
	public virtual void DeletePoints(){
		// Destroys all preview points and clears the list.
		if(road_point.Count > 0){
			Debug.Log("DELETE POINTS");
			for (int i=0; i<road_point.Count; i++) if(road_point[i]) DestroyImmediate(road_point[i].gameObject);
			road_point.Clear();
		}
	}	
	
	//Удалить выбранную дорогу
	public virtual void DeleteSelectRoad(){
        // Deletes the selected road or crossing: removes its points and sockets from the lists and
        // destroys it, then returns the neighbours' joined sockets to the free list. Needs a valid
        // select_num.
        Transform _road = null;
        ClassRoadSocket _socket = null;
        ClassRoadSocket _socket2 = null;
		if (road_select[select_num].road.Count > 0){
			for(int i=0; i < road_select[select_num].road.Count; i++){
				_road=road_select[select_num].road[i];
				if(_road){
					DeleteDetals(_road);
					DeletePatch(_road);
					RemoveSocket(_road);
					RemoveManPoint(_road);
					road.Remove(_road);
					DestroyImmediate(_road.gameObject);
				}
			}

			//Очистить рекомендованные сокеты
			for(int i=0; i < road_select[select_num].socket.Count; i++){
				// Only sockets that were joined have a neighbour; its lane and pedestrian links to
				// the now destroyed piece are pruned.
				_socket=road_select[select_num].socket[i];
				if(_socket.near_road){
                    _socket2=((sc_rb_roadline)_socket.near_road.GetComponent(typeof(sc_rb_roadline))).socket[_socket.near_socket];
					DeleteEmptyMotion(_socket2); //Удалить пустые обочины
					RemoveEmptyManPoint(_socket.near_road); //Очистить пустые точки дорожки
                    socket.Add(_socket2);
				}
			}

			// Indexes shift after removal, so the selection falls back to 0.
			road_select.RemoveAt(select_num);
			select_num=0;		
		}
	}
	
	//Удалить дорогу
	public virtual bool DeleteRoad(){
		// With select on, only the selection is deleted; otherwise every piece, selection and
		// point list is cleared. It always returns false.
		if (road.Count > 0 ) {
            Debug.Log("DELETE ROAD");
            // Returns early so the full clear below is skipped.
            if (select){
                DeleteSelectRoad();
                return false; 
            }
			road_select.Clear();
			patch.Clear();
			patch_man.Clear();
			// Meshes are destroyed only with delete_road_with_mesh; otherwise they stay and
			// CreateOneMesh can still merge them.
			for (int i=0; i<road.Count; i++)
			{
				if (road[i] && i < road.Count ){
					if(delete_road_with_mesh==true && ((sc_rb_roadline)road[i].GetComponent(typeof(sc_rb_roadline))).road_mesh){
						road_mesh.Remove(((sc_rb_roadline)road[i].GetComponent(typeof(sc_rb_roadline))).road_mesh);
						DestroyImmediate(((sc_rb_roadline)road[i].GetComponent(typeof(sc_rb_roadline))).road_mesh.gameObject);
					}
					DeleteDetals(road[i]);
					RemoveSocket(road[i]);
					DestroyImmediate(road[i].gameObject);
				}
			}
			road.Clear();
			// Prunes sockets of destroyed pieces that RemoveSocket did not catch.
			DeleteSocket();
		}	
		return false;
	}
	
	//Удалить сокет
	public virtual void DeleteSocket(){
		// Removes free sockets whose piece or transform is gone, and pedestrian entries that are
		// destroyed.
		if(socket.Count > 0){
            Debug.Log("DELETE Socket");
            for(int i=0; i < socket.Count; i++){
                if(socket[i].road==null || socket[i].socket==null){
					socket.RemoveAt(i);
					// Stepping back checks the entry that moved into this slot.
					i--;
				}
			}
		}
		// Destroyed objects compare equal to null in Unity, so this also drops them.
		for(int i=0; i < patch_man.Count; i++){
			if(patch_man[i]==null){
				patch_man.RemoveAt(i);
				i--;
			}
		}
	}
	
	//Удалить сокеты трассы
	public virtual void RemoveSocket(Transform _road){
		// Takes all sockets of a piece off the free list.
		for(int i=0; i < ((sc_rb_roadline)_road.GetComponent(typeof(sc_rb_roadline))).socket.Count; i++) socket.Remove(((sc_rb_roadline)_road.GetComponent(typeof(sc_rb_roadline))).socket[i]);
	}
	
	//Очистить меш
	public virtual void DeleteRoadMesh(){
		// Destroys every unmerged mesh and empties road_mesh.
		for (int i=0; i<road_mesh.Count; i++) if(road_mesh[i]) DestroyImmediate(road_mesh[i].gameObject);
		road_mesh.Clear();
	}
	
	//Очистить патчи трассы
	public virtual void DeletePatch(Transform _road){
        // Takes all lane points of a piece out of patch.
        sc_rb_roadline _line = (sc_rb_roadline)_road.GetComponent(typeof(sc_rb_roadline));
		if(_line.road_line.Count > 0){
			for (int i=0; i < _line.road_line.Count; i++){
				for (int j=0; j < _line.road_line[i].motion.Count; j++){
					for (int k=0; k < _line.road_line[i].motion[j].point.Count; k++) patch.Remove(_line.road_line[i].motion[j].point[k]);
				}
			}
		}
	}	
	
	//Получить точки деформации 
	public virtual void RecVertices(){
		// Calls RecVertices on the mesh script of RoadBuilderObject's road, when both exist.
		if(((RoadBuilderObject)GetComponent(typeof(RoadBuilderObject))).road && ((RoadBuilderObject)GetComponent(typeof(RoadBuilderObject))).road.GetComponent(typeof(sc_rb_road_mesh))){
            sc_rb_road_mesh _line = (sc_rb_road_mesh)((RoadBuilderObject)GetComponent(typeof(RoadBuilderObject))).road.GetComponent(typeof(sc_rb_road_mesh));
            _line.RecVertices();
		}
	}
	
	//Очистить светофоры и доп. детали трассы
	public virtual void DeleteDetals(Transform _road){
		// Destroys a crossing's traffic objects; other pieces are left alone.
		if(_road.GetComponent(typeof(sc_rb_cross))){
			for (int i=0; i < ((sc_rb_cross)_road.GetComponent(typeof(sc_rb_cross))).traffic.Length; i++) if(((sc_rb_cross)_road.GetComponent(typeof(sc_rb_cross))).traffic[i]) DestroyImmediate(((sc_rb_cross)_road.GetComponent(typeof(sc_rb_cross))).traffic[i].gameObject);
		}
	}

	/// <summary>
	/// Wraps each component into -180 to 180 once, then optionally takes absolute values; 340
	/// becomes -20, then 20. One step is enough for the difference of two Euler angles, which lies
	/// between -360 and 360.
	/// </summary>
	public virtual Vector3 Angle180(Vector3 _rot, bool _abs){
		Vector3 _angle=_rot;
		if(_angle.x > 180) _angle.x = _angle.x - 360;
		if(_angle.y > 180) _angle.y = _angle.y - 360;
		if(_angle.z > 180) _angle.z = _angle.z - 360;
		if(_angle.x < -180) _angle.x = _angle.x + 360;
		if(_angle.y < -180) _angle.y = _angle.y + 360;
		if(_angle.z < -180) _angle.z = _angle.z + 360;
		if(_abs==true){
			_angle.x=Math.Abs(_angle.x);
			_angle.y=Math.Abs(_angle.y);
			_angle.z=Math.Abs(_angle.z);
		}
		return _angle;
	}
	
	/// <summary>
	/// Moves _pos in the XZ plane by _width along the angle -_rot and keeps its height; the gizmo
	/// code uses it for arrow heads.
	/// </summary>
	public virtual Vector3 RotPos(Vector3 _pos, float _rot, float _width) {
		Vector3 pos = new Vector3();
	    pos.z = _pos.z + _width * (float)Math.Sin(-_rot * 0.017453292519943295);
	    pos.x = _pos.x + _width * (float)Math.Cos(-_rot * 0.017453292519943295);
		pos.y = _pos.y;
		return pos;
	}
	public virtual void Main(){
	}	
}
