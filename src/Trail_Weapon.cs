/*
 * Draws a weapon swing trail as a ribbon mesh on a separate, unparented object. While enabled,
 * Update samples the pose at a fixed tick, at most once per frame, storing the pivot and the point
 * length units along the forward axis. Samples older than lifeTime are dropped, one per frame.
 * Build runs both point lists through splines and stitches matching curve points into quads,
 * rebuilding the mesh in world space every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trail_Weapon : MonoBehaviour {

	public Material material;

	public Color color = Color.white;
	public float lifeTime = 1f;

	public float length = 1f;
	public int splitCount = 5;

	GameObject m_trailObj;
	Mesh m_mesh;

	Material	instanceMaterial;
	List<TrailSegment>	segmentList = new List<TrailSegment>();

	Color[] m_meshColors;
	Vector3[] m_vertices;
	Vector2[] m_uvs;
	int[] m_triangles;

	bool		m_enable;
	float 		m_segmentAddTick = 0.016f;
	float		m_elapsedTickTime;
	Spline		m_splineBase	= new Spline();
	Spline		m_splineEnd		= new Spline();
	/// <summary>
	/// Caps the sample list; the mesh buffers in Awake are sized from it.
	/// </summary>
	static int	maxSegmentCount = 200;

	void Awake()
	{
		// Two vertices per curve point, one at the pivot and one at the blade tip set by length;
		// each segment gives up to splitCount curve points.
		m_meshColors = new Color[maxSegmentCount * splitCount * 2];
		m_vertices = new Vector3[maxSegmentCount * splitCount * 2];
		m_uvs = new Vector2[maxSegmentCount * splitCount * 2];
		m_triangles = new int[maxSegmentCount * 2 * 6];

		for( int i = 0; i < m_uvs.Length ; ++i )
			m_uvs[i] = Vector2.zero;

		for( int i = 0 ; i < m_meshColors.Length ; ++ i )
			m_meshColors[i] = color;
	}

	// Use this for initialization
	void Start () {
		Init();
	}

	public void Init()
	{
		// Calling Init again keeps the existing trail object and only discards samples.
		if( m_trailObj == null) {
			// The trail is named after the parent, so this component needs a parent transform.
			string trail_name = "Trail_" + gameObject.transform.parent.name;
			m_trailObj = new GameObject(trail_name);
			m_trailObj.transform.parent = null;
			m_trailObj.transform.localPosition = Vector3.zero;
			m_trailObj.transform.localRotation = Quaternion.identity;
			m_trailObj.transform.localScale = Vector3.one;
			MeshFilter meshFilter = (MeshFilter) m_trailObj.AddComponent(typeof(MeshFilter));
			m_mesh = meshFilter.mesh;
			m_trailObj.AddComponent(typeof(MeshRenderer));
			instanceMaterial = new Material(material);
			m_trailObj.renderer.material = instanceMaterial;
			m_mesh.Clear();
		}

		segmentList.Clear();
	}

	void OnDestroy()
	{
		if( m_trailObj != null) {
			GameObject.Destroy(m_trailObj);
			Destroy(instanceMaterial);
			m_trailObj = null;
		}
	}

	public void SetEnable(bool isEnable)
	{
		m_enable = isEnable;
	}

	void CheckEndSegment()
	{
		// Only the oldest sample is checked, and at most one is removed per frame; breaking right
		// after Remove also stops the foreach from running over a changed list.
		foreach(TrailSegment each in segmentList)
		{
			if( each.timeAlive > lifeTime ) {
				segmentList.Remove(each);
				break;
			}
			else
				break;
		}
	}

	void AddSegment()
	{
		if( m_enable == false)
			return;

		m_elapsedTickTime += Time.deltaTime;

		// The remainder carries leftover time, but only one sample is added per frame; a 0.04 s
		// frame leaves 0.008 behind.
		if( m_elapsedTickTime < m_segmentAddTick)
			return;
		else
			m_elapsedTickTime = m_elapsedTickTime % m_segmentAddTick;

		// An empty list gets two samples at the current pose plus the one added below, so a fresh
		// swing starts with three.
		if( segmentList.Count == 0) {
			TrailSegment segment = new TrailSegment(transform, length);
			segmentList.Add(segment);
			segment = new TrailSegment(transform, length);
			segment.texturePosition = 0f;
			segmentList.Add(segment);
		}

		if( segmentList.Count == 1) {
			insertPoint();
		}

		// Dropping the oldest sample before the insert keeps the count at 200 or fewer.
		if( segmentList.Count == maxSegmentCount)
			segmentList.RemoveAt(0);

		insertPoint();
	}

	TrailSegment insertPoint()
	{
		TrailSegment segment = new TrailSegment(transform, length);
		segmentList.Add(segment);
		return segment;
	}

	void Build()
	{
		int segmentCount = segmentList.Count;

		m_splineBase.Clear();
		m_splineEnd.Clear();

		for(int i = 0 ; i < segmentCount ; i++) {
			TrailSegment segment = segmentList[i];
			m_splineBase.PushControlPoint(segment.position);
			m_splineEnd.PushControlPoint(segment.endPosition);
		}

		m_splineBase.Build(splitCount);
		m_splineEnd.Build(splitCount);

		int curvedCount = m_splineBase.curvedata.Count;


		// Cutting the index array to the curve point count stops the mesh from referencing vertex
		// slots left over from longer trails.
		if( curvedCount > 0)
			System.Array.Resize<int>(ref m_triangles, (curvedCount - 1) * 6);
		else
			System.Array.Resize<int>(ref m_triangles, 0);

		for(int i = 0 ; i < curvedCount ; i++) {
			int triangles_index = i * 6;
			int vertex_index = i * 2;

			Vector3 point = m_splineBase.curvedata[i];
			Vector3 end = m_splineEnd.curvedata[i];

			m_vertices[vertex_index + 0] = point;
			m_vertices[vertex_index + 1] = end;

			// U runs from 0 toward 1 along the ribbon and V spans pivot to tip; with 4 curve
			// points U is 0, 0.25, 0.5 and 0.75.
			float uv_u = ((float)i) / curvedCount;

			m_uvs[vertex_index + 0].x = uv_u;
			m_uvs[vertex_index + 0].y = 0f;
			m_uvs[vertex_index + 1].x = uv_u;
			m_uvs[vertex_index + 1].y = 1f;

			if( i == curvedCount - 1)
				continue;

			// Curve points i and i+1 form a quad from vertices 2i to 2i+3, drawn as triangles (2i,
			// 2i+1, 2i+2) and (2i+3, 2i+2, 2i+1).
			m_triangles[triangles_index + 0] = vertex_index + 0;
			m_triangles[triangles_index + 1] = vertex_index + 1;
			m_triangles[triangles_index + 2] = vertex_index + 2;

			m_triangles[triangles_index + 3] = vertex_index + 3;
			m_triangles[triangles_index + 4] = vertex_index + 2;
			m_triangles[triangles_index + 5] = vertex_index + 1;
		}

		// Samples are stored in world space, so the trail object is reset to the origin with no
		// rotation.
		m_trailObj.transform.position	= Vector3.zero;
		m_trailObj.transform.rotation	= Quaternion.identity;
		m_mesh.vertices					= m_vertices;
		m_mesh.colors					= m_meshColors;
		m_mesh.uv						= m_uvs;
		m_mesh.triangles				= m_triangles;
		m_mesh.RecalculateBounds();
	}
	
	// Update is called once per frame
	void Update () {
		CheckEndSegment();
		AddSegment();

		// Fewer than two samples cannot form a quad, so the renderer is hidden.
		if( segmentList.Count < 2){
			if( m_trailObj != null)
				m_trailObj.renderer.enabled = false;
			return;
		}

		if( m_trailObj != null)
		{
			m_trailObj.renderer.enabled = true;
			Build();
		}
	}

	private class TrailSegment {
		public Vector3	position	= Vector3.zero;
		public Vector3	endPosition	= Vector3.zero;
		public Quaternion	rotation = Quaternion.identity;
		public float	timeCreated;
		public float	fadeAlpha;

		public bool		isCalculated;
		public float	texturePosition;

		public TrailSegment(Transform trans, float length) {
			position = trans.position;
			// The end point is the blade tip: the pivot moved length units along the transform's
			// forward axis.
			endPosition = position + trans.forward * length;
			timeCreated = Time.time;
			isCalculated = false;
		}

		public float timeAlive {
			get {
				return Time.time - timeCreated;
			}
		}

		public void update(Transform trans, float length) {
			position = trans.position;
			endPosition = position + trans.forward * length;
			timeCreated = Time.time;
		}

		public void CopyFrom(TrailSegment other)
		{
			position = other.position;
			endPosition = other.endPosition;
			timeCreated = other.timeCreated;
			isCalculated = false;
		}
	}
}
