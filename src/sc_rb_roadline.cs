using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What every road piece (straight piece or crossing) carries: its size and material choice set
/// by RoadBuilder, its sockets, its lane sets (road_line), its sidewalk points (point_man), the
/// points that go down onto the ground (point_down) and its mesh. The piece lays itself out with
/// the helpers below, creating its points the first time and moving them after that.
/// </summary>
[System.Serializable]
public class sc_rb_roadline:MonoBehaviour {
	public int width;
	public int scale;
	public int material;
	public int motion_count;
	public int point_count1;
	public int point_count2;
	public List<ClassRoadSocket> socket = new List<ClassRoadSocket>();
	public List<ClassRoadLine> road_line = new List<ClassRoadLine>();
	public Transform[] point_man;
	public Transform[] point_down;
	public Transform road_mesh;
	public int road_mesh_ob;
	public bool one_mesh;
	public bool have_point_man;
	
	//Точка участка: найти по имени или создать
	public virtual Transform GetPoint(string _name, Vector3 _position){
		Transform _point = transform.FindChild(_name);
		if(!_point){
			_point = new GameObject(_name).transform;
			_point.parent = transform;
		}
		_point.localPosition = _position;
		_point.localRotation = Quaternion.identity;
		return _point;
	}
	
	//Выставить сокет: в _position, смотрит наружу по _forward, края на _width по _right
	public virtual void SetSocket(int _index, int _num, int _line, Vector3 _position, Vector3 _forward, Vector3 _right, float _width, int _man1, int _man2){
		while(socket.Count <= _index) socket.Add(new ClassRoadSocket());
		ClassRoadSocket _socket = socket[_index];
		_socket.socket = GetPoint("socket"+_index, _position);
		_socket.socket.localRotation = Quaternion.LookRotation(_forward);
		_socket.road = transform;
		_socket.index = _index;
		_socket.num = _num;
		_socket.road_line = _line;
		_socket.man_point = new int[]{_man1, _man2};
		// Left-down, left-up, right-up, right-down: read backwards the list is the same end seen
		// from the other side, which ConnectPoint relies on. The down points start one unit under
		// the edges until DownPointTirrein lays them on the ground.
		_socket.road_point.Clear();
		for (int j=0; j < 4; j++){
			Vector3 _side = _right * _width * (j < 2 ? -1 : 1);
			if(j == 0 || j == 3) _side += Vector3.down;
			_socket.road_point.Add(GetPoint("socket"+_index+"_point"+j, _position + _side));
		}
		_socket.road_point1 = new List<Transform>{_socket.road_point[1], _socket.road_point[2]};
		_socket.road_point2 = new List<Transform>{_socket.road_point[0], _socket.road_point[3]};
		
		List<Transform> _down = new List<Transform>();
		for (int i=0; i < socket.Count; i++) _down.AddRange(socket[i].road_point2);
		point_down = _down.ToArray();
	}
	
	//Полосы road_line[_line] поперек _center: набор на каждую равную часть ширины, слева направо
	public virtual void SetMotion(int _line, int[] _lanes, RoadBuilder _builder, Vector3 _center, Vector3 _right, float _width){
		while(road_line.Count <= _line) road_line.Add(new ClassRoadLine());
		road_line[_line] = new ClassRoadLine();
		for (int i=0; i < _lanes.Length; i++){
			ClassRoadMotion _motion = new ClassRoadMotion();
			for (int j=0; j < _lanes[i]; j++){
				// Lane set i spreads its points evenly over its part: one set of one point on a road of
				// half width 4 sits at 0, two sets of one point at -2 and +2.
				float _x = -_width + _width * 2 * (i + (j + 0.5f) / _lanes[i]) / _lanes.Length;
				Transform _point = GetPoint("point"+_line+"_"+i+"_"+j, _center + _right * _x);
				if(!_point.GetComponent(typeof(sc_rb_point))) _point.gameObject.AddComponent(typeof(sc_rb_point));
				_motion.point.Add(_point);
				_builder.patch.Add(_point);
			}
			road_line[_line].motion.Add(_motion);
		}
	}
}
