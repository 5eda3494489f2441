using UnityEngine;

/// <summary>
/// A crossing: arms 0/1 along z carry the road (half width road_width), arms 2/3 along x the
/// crossing road (half width cross_width), 0 and 2 at the + ends; a T crossing (arm_count 3) has
/// no arm 3. Arm i has socket[i] and road_line[i]; its end lies as far from the middle as
/// RoadBuilder.UpdateScene places the crossing. point_up are the corners of the middle square
/// (0: -x+z, 1: +x+z, 2: -x-z, 3: +x-z) and the sidewalk points stand at the same corners.
/// </summary>
[System.Serializable]
public class sc_rb_cross:MonoBehaviour {
	public int arm_count = 4;
	public int road_width;
	public int cross_width;
	public Transform[] point_up;
	public Transform[] traffic;
	
	//Рукав: наружу, слева направо, полуширина, от центра до начала рукава
	private void Arm(int _arm, out Vector3 _out, out Vector3 _right, out float _width, out float _inner){
		_out = (_arm < 2 ? Vector3.forward : Vector3.right) * (_arm % 2 == 0 ? 1 : -1);
		_right = _arm < 2 ? Vector3.right : Vector3.back;
		_width = _arm < 2 ? road_width : cross_width;
		_inner = _arm < 2 ? cross_width : road_width;
	}
	
	//Ширина дороги и пересекающей дороги
	public virtual void GetWidth(int _road_width, int _cross_width){
		sc_rb_roadline _line = (sc_rb_roadline)GetComponent(typeof(sc_rb_roadline));
		road_width = _road_width;
		cross_width = _cross_width;
		_line.width = _road_width;
		// Left and right sidewalk corner of each arm, seen from inside the crossing looking out
		// along +z or +x.
		int[] _man = {0, 1, 2, 3, 1, 3, 0, 2};
		Vector3 _out, _right;
		float _width, _inner;
		for (int i=0; i < arm_count; i++){
			Arm(i, out _out, out _right, out _width, out _inner);
			// An arm is as long as its road is wide.
			_line.SetSocket(i, i % 2, i, _out * (_inner + _width * 2), _out, _right, _width, _man[i*2], _man[i*2+1]);
		}
		point_up = Corners("point_up", _road_width, _cross_width);
		// Plain sidewalk points, which the sockets index; CreateManPoint moves them out and makes them live.
		GetManPointWidth(_road_width, _cross_width, 0);
	}
	
	//Углы
	public virtual Transform[] Corners(string _name, float _x, float _z){
		sc_rb_roadline _line = (sc_rb_roadline)GetComponent(typeof(sc_rb_roadline));
		Transform[] _corner = new Transform[4];
		for (int i=0; i < 4; i++) _corner[i] = _line.GetPoint(_name+i, new Vector3(i % 2 == 0 ? -_x : _x, 0, i < 2 ? _z : -_z));
		return _corner;
	}
	
	//Точки тротуара на углах
	public virtual void GetManPointWidth(int _road_width, int _cross_width, int _man_width){
		((sc_rb_roadline)GetComponent(typeof(sc_rb_roadline))).point_man = Corners("man_point", _road_width + _man_width, _cross_width + _man_width);
	}
	
	//Полосы рукава посередине рукава
	public virtual void CreateMotion(int _line, int[] _lanes, RoadBuilder _builder){
		Vector3 _out, _right;
		float _width, _inner;
		Arm(_line, out _out, out _right, out _width, out _inner);
		((sc_rb_roadline)GetComponent(typeof(sc_rb_roadline))).SetMotion(_line, _lanes, _builder, _out * (_inner + _width), _right, _width);
	}
	
	//Светофор на каждом рукаве
	public virtual void CreateTraffic(RoadBuilder _builder, Transform _prefab, Transform _parent){
		traffic = new Transform[((sc_rb_roadline)GetComponent(typeof(sc_rb_roadline))).socket.Count];
		for (int i=0; i < traffic.Length; i++) traffic[i] = Place(_builder, _prefab, i, _parent);
	}
	
	//Дорожные знаки: главная дорога на рукавах линии _main (0: рукава 0/1, 1: рукава 2/3), уступи дорогу на других
	public virtual void CreateZnak(RoadBuilder _builder, RoadBuilderObject _objects, int _main, Transform _parent){
		traffic = new Transform[((sc_rb_roadline)GetComponent(typeof(sc_rb_roadline))).socket.Count];
		for (int i=0; i < traffic.Length; i++) traffic[i] = Place(_builder, _objects.znak[i / 2 == _main ? 0 : 1], i, _parent);
	}
	
	//Поставить у начала рукава, со стороны въезжающих (справа, слева при direction -1), лицом к ним
	public virtual Transform Place(RoadBuilder _builder, Transform _prefab, int _arm, Transform _parent){
		Vector3 _out, _right;
		float _width, _inner;
		Arm(_arm, out _out, out _right, out _width, out _inner);
		Vector3 _side = -_right * (_arm % 2 == 0 ? 1 : -1) * _builder.direction;
		Transform _placed = (Transform)Instantiate(_prefab, transform.TransformPoint(_out * _inner + _side * (_width + _builder.man_point_width)), transform.rotation * Quaternion.LookRotation(_out));
		_placed.parent = _parent;
		return _placed;
	}
}
