using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mesh of a road piece, in its child "road" (MeshFilter and MeshRenderer). On the template,
/// RecVertices records for each vertex the point of road_line (the piece the mesh was modelled
/// on) that it follows; DiformVertices then moves each vertex of a copy onto that point of
/// another piece, so the mesh takes the piece's width, bends and heights.
/// </summary>
[System.Serializable]
public class sc_rb_road_mesh:MonoBehaviour {
	public Transform road_line;
	public List<int> vertex_point = new List<int>();
	
	//Точки, за которыми идут вершины: точки сокетов по порядку, затем углы пересечения
	public virtual List<Transform> GetPoints(Transform _road){
		List<Transform> _points = new List<Transform>();
		sc_rb_roadline _line = (sc_rb_roadline)_road.GetComponent(typeof(sc_rb_roadline));
		for (int i=0; i < _line.socket.Count; i++) _points.AddRange(_line.socket[i].road_point);
		if(_road.GetComponent(typeof(sc_rb_cross))) _points.AddRange(((sc_rb_cross)_road.GetComponent(typeof(sc_rb_cross))).point_up);
		return _points;
	}
	
	//Записать ближайшую точку для каждой вершины
	public virtual void RecVertices(){
		Transform _mesh_ob = transform.FindChild("road");
		Vector3[] _vertices = ((MeshFilter)_mesh_ob.GetComponent(typeof(MeshFilter))).sharedMesh.vertices;
		List<Transform> _points = GetPoints(road_line);
		vertex_point.Clear();
		for (int i=0; i < _vertices.Length; i++){
			// Both sides are compared in their own object's space, so the template need not stand
			// where its model piece stands.
			Vector3 _vertex = transform.InverseTransformPoint(_mesh_ob.TransformPoint(_vertices[i]));
			int _num = 0;
			float _dist = Mathf.Infinity;
			for (int j=0; j < _points.Count; j++){
				float _d = Vector3.Distance(_vertex, road_line.InverseTransformPoint(_points[j].position));
				if(_d < _dist){
					_dist = _d;
					_num = j;
				}
			}
			vertex_point.Add(_num);
		}
	}
	
	//Деформировать меш по точкам дороги
	public virtual void DiformVertices(Transform _road){
		Transform _mesh_ob = transform.FindChild("road");
		Mesh _mesh = ((MeshFilter)_mesh_ob.GetComponent(typeof(MeshFilter))).mesh;
		Vector3[] _vertices = _mesh.vertices;
		List<Transform> _points = GetPoints(_road);
		for (int i=0; i < vertex_point.Count; i++) _vertices[i] = _mesh_ob.InverseTransformPoint(_points[vertex_point[i]].position);
		_mesh.vertices = _vertices;
	}
	
	//Материалы меша
	public virtual void AplyMaterials(Material[] _material){
		((Renderer)transform.FindChild("road").GetComponent(typeof(Renderer))).sharedMaterials = _material;
	}
}
