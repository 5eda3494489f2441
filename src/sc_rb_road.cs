using UnityEngine;

/// <summary>
/// A straight road piece from its origin along +z. socket[0] (num 0) is its far end and socket[1]
/// (num 1) its start, both facing outwards; its lanes and sidewalk points sit half way along.
/// </summary>
[System.Serializable]
public class sc_rb_road:MonoBehaviour {
	
	//Ширина и длина участка
	public virtual void GetWidth(int _width, int _length){
		sc_rb_roadline _line = (sc_rb_roadline)GetComponent(typeof(sc_rb_roadline));
		_line.width = _width;
		_line.scale = _length;
		_line.SetSocket(0, 0, 0, new Vector3(0, 0, _length), Vector3.forward, Vector3.right, _width, 0, 1);
		_line.SetSocket(1, 1, 0, Vector3.zero, Vector3.back, Vector3.right, _width, 0, 1);
		// Plain sidewalk points, which the sockets index; CreateManPoint moves them out and makes them live.
		GetManPointWidth(_width);
	}
	
	//Точки тротуара: слева и справа
	public virtual void GetManPointWidth(int _width){
		sc_rb_roadline _line = (sc_rb_roadline)GetComponent(typeof(sc_rb_roadline));
		_line.point_man = new Transform[2];
		_line.point_man[0] = _line.GetPoint("man_point0", new Vector3(-_width, 0, _line.scale / 2f));
		_line.point_man[1] = _line.GetPoint("man_point1", new Vector3(_width, 0, _line.scale / 2f));
	}
	
	//Полосы: motion[0] левая половина, motion[1] правая
	public virtual void CreateMotion(int _line, int[] _lanes, RoadBuilder _builder){
		sc_rb_roadline _road = (sc_rb_roadline)GetComponent(typeof(sc_rb_roadline));
		_road.SetMotion(_line, _lanes, _builder, new Vector3(0, 0, _road.scale / 2f), Vector3.right, _road.width);
	}
}
