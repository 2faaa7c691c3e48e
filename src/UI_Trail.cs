/*
 * Draws a 2D drag trail as a ribbon mesh on this object. Callers add points through
 * AddDragTrailSegment, and while playing each point ages out after 0.6 s. StopDragTrail freezes
 * the points and fades the whole trail over 0.45 s, then clears it. Each frame BindDragTrail turns
 * consecutive points into quads pushed sideways by each point's height, and RenderDragTrail copies
 * them into the mesh. Init must run before points are added or cleared, because the mesh is
 * created there.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Trail : MonoBehaviour {
	private static int 		maxSegmentCount = 100;

	public Material 		material;
	private Material 		m_instanceMaterial;
	private Mesh				m_mesh;
	private Color[]				m_meshColors;
	private Vector3[]			m_vertices;

	private Vector2[]			m_uvs;
	private int[]				m_triangles;
	private float				m_dragTrailDuration = 0.6f;
	private float				m_dragTrailFadeDuration = 0.45f;
	/// <summary>
	/// Counts down only after StopDragTrail; divided by the fade duration it gives the trail's
	/// alpha, so alpha stays 1 until the trail is stopped.
	/// </summary>
	private float				m_dragTrailFadeLeftTime = 0.45f;
	private bool m_isStopDragTrail = false;
	private bool	m_isPlaying = false;

	private List<DragTrailSegment> m_dragTrailSegmentList = new List<DragTrailSegment>();
	private List<DragTrailFace>	m_dragTrailFaceList = new List<DragTrailFace>();
	
	void Awake()
	{
		m_meshColors = new Color[maxSegmentCount * 4];
		m_vertices = new Vector3[maxSegmentCount * 4];
		m_uvs = new Vector2[maxSegmentCount * 4];
		m_triangles = new int[maxSegmentCount * 6];
		
		for( int i = 0; i < m_uvs.Length ; ++i )
			m_uvs[i] = Vector2.zero;

		for( int i = 0 ; i < maxSegmentCount ; ++ i )
		{
			m_meshColors[i * 2] = Color.white;
			m_meshColors[i * 2 + 1] = Color.white;
		}

	}
	
	public void Init()
	{		
		MeshFilter meshFilter = (MeshFilter) gameObject.AddComponent(typeof(MeshFilter));
		m_mesh = meshFilter.mesh;
		gameObject.AddComponent(typeof(MeshRenderer));
		m_instanceMaterial = new Material(material);
		gameObject.renderer.material = m_instanceMaterial;
		m_mesh.Clear();
	}

	public void AddDragTrailSegment(Vector2 position)
	{
		m_isPlaying = true;

		// Removing before the add holds the list at 99 points, at most 98 quads, which fits the
		// 400-vertex and 600-index buffers.
		if( m_dragTrailSegmentList.Count >= maxSegmentCount-1)
			m_dragTrailSegmentList.RemoveAt(0);

		DragTrailSegment segment = new DragTrailSegment();
		segment.position = position;
		m_dragTrailSegmentList.Add(segment);
	}

	public void ClearDragTrail()
	{
		m_dragTrailSegmentList.Clear();
		m_dragTrailFaceList.Clear();
		m_isStopDragTrail = false;
		m_isPlaying = false;
		m_dragTrailFadeLeftTime = m_dragTrailFadeDuration;
		m_mesh.Clear();
		m_mesh.RecalculateBounds();
	}

	public void StopDragTrail()
	{
		m_isStopDragTrail = true;
	}

	void Update()
	{
		if( m_isPlaying == false)
			return;

		float	deltaTime = Time.deltaTime;

		if( m_isStopDragTrail)
		{
			if( m_dragTrailFadeLeftTime > 0)
			{
				m_dragTrailFadeLeftTime -= deltaTime;
				if( m_dragTrailFadeLeftTime <= 0)
				{
					m_dragTrailFadeLeftTime = 0;
					ClearDragTrail();
					return;
				}
			}
		}
		else
		{
			// i advances only when a point is kept, because Remove shifts the next point into slot
			// i.
			for( int i = 0 ; i  < m_dragTrailSegmentList.Count ; )
			{
				DragTrailSegment segment = m_dragTrailSegmentList[i];
				if( segment.elapsedTime >= m_dragTrailDuration)
				{
					m_dragTrailSegmentList.Remove(segment);
				}
				else
				{
					segment.elapsedTime += deltaTime;
					++i;
				}
			}
		}

		RenderDragTrail();
	}

	void BindDragTrail()
	{
		m_dragTrailFaceList.Clear();
		int segmentCount = m_dragTrailSegmentList.Count;
		int faceCount = segmentCount - 1;
		if( faceCount > 0)
		{
			float maxU = 0.95f;
			// U is spread from 0.95 down to 0 across the faces; with three points, the two faces
			// get 0.95 to 0.475 and 0.475 to 0.
			float stepU = maxU / faceCount;
			float curU = maxU;
			Vector2 normal = new Vector2(0f, 0f);
			for( int i = 0 ; i < faceCount ; i ++)
			{
				DragTrailFace dragTrailFace = new DragTrailFace();
				DragTrailSegment segment = m_dragTrailSegmentList[i];
				DragTrailSegment nextSegment = m_dragTrailSegmentList[i + 1];

				Vector2 dir = segment.position - nextSegment.position;
				dir.Normalize();
				// side is dir turned 90 degrees, the sideways direction at this point.
				Vector2 side;
				side.x = -dir.y;
				side.y = dir.x;

				if( i == 0)
					normal = side;

				dragTrailFace.position[0] = segment.position + normal * segment.height;
				dragTrailFace.position[1] = segment.position - normal * segment.height;
				dragTrailFace.uv[0] = new Vector2(curU, 0f);
				dragTrailFace.uv[1] = new Vector2(curU, 1f);

				curU -= stepU;

				if( i != faceCount - 1)
				{
					DragTrailSegment afterSegment = m_dragTrailSegmentList[i + 2];
					Vector2 nextDir = nextSegment.position - afterSegment.position;
					nextDir.Normalize();
					Vector2 nextSide = new Vector2(0f, 0f);
					nextSide.x = -nextDir.y;
					nextSide.y = nextDir.x;
					// The trailing edge uses the normalized average of this face's side and the
					// next face's side. That value carries over to the next face's leading edge,
					// so neighbouring quads share an edge as long as their heights match.
					normal = side + nextSide;
					normal.Normalize();
				}
				else
				{
					normal = side;
				}

				dragTrailFace.position[2] = nextSegment.position + normal * segment.height;
				dragTrailFace.position[3] = nextSegment.position - normal * segment.height;
				dragTrailFace.uv[2] = new Vector2(curU, 0f);
				dragTrailFace.uv[3] = new Vector2(curU, 1f);
				m_dragTrailFaceList.Add(dragTrailFace);
			}
		}
	}

	void RenderDragTrail()
	{
		BindDragTrail();

		Color white = Color.white;
		// Alpha is the share of the fade still left; 0.225 s left of 0.45 s gives 0.5.
		white.a = Mathf.Clamp01(m_dragTrailFadeLeftTime / m_dragTrailFadeDuration);

		int 	indexLength = 0;
		for( int i = 0 ; i < m_dragTrailFaceList.Count  ; i ++ )
		{
			DragTrailFace face = m_dragTrailFaceList[i];
			int triangles_index = i * 6;
			int vertex_index = i * 4;

			m_vertices[vertex_index + 0] = face.position[0];
			m_vertices[vertex_index + 1] = face.position[1];
			m_vertices[vertex_index + 2] = face.position[2];
			m_vertices[vertex_index + 3] = face.position[3];

			m_meshColors[vertex_index + 0] = white;
			m_meshColors[vertex_index + 1] = white;
			m_meshColors[vertex_index + 2] = white;
			m_meshColors[vertex_index + 3] = white;

			m_uvs[vertex_index + 0] = face.uv[0];
			m_uvs[vertex_index + 1] = face.uv[1];
			m_uvs[vertex_index + 2] = face.uv[2];
			m_uvs[vertex_index + 3] = face.uv[3];

			m_triangles[triangles_index + 0] = vertex_index + 0;
			m_triangles[triangles_index + 1] = vertex_index + 1;
			m_triangles[triangles_index + 2] = vertex_index + 2;

			m_triangles[triangles_index + 3] = vertex_index + 3;
			m_triangles[triangles_index + 4] = vertex_index + 2;
			m_triangles[triangles_index + 5] = vertex_index + 1;

			indexLength = triangles_index + 5;
		}
		// Indices past the last written face are set to zero, making degenerate triangles, so
		// faces left over from a longer trail are not drawn.
		for( int i = indexLength + 1; i < m_triangles.Length; i ++)
			m_triangles[i] = 0;

		m_mesh.vertices					= m_vertices;
		m_mesh.colors					= m_meshColors;
		m_mesh.uv						= m_uvs;
		m_mesh.triangles				= m_triangles;
		m_mesh.RecalculateBounds();
	}
}
