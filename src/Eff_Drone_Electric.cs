/*
 * Draws a short-lived electric beam as one textured quad stretched from an owner transform to a
 * target point. Init stores the owner and a snapshot of the target position. Update then rebuilds
 * the mesh every frame, so the near end follows the owner while the far end stays fixed. IsAlive
 * turns false 0.3 s after Init, and Object_Drone_Electric then destroys the object.
 */
using UnityEngine;

public class Eff_Drone_Electric : MonoBehaviour
{
	public Material effectMaterial;

	float m_width = 0.3f;
	
	float m_elapsed_time;
	float m_tickTime = 0.1f;
	float m_elapsed_ticktime;

	float m_duration = 0.3f;

	Transform m_owner;
	

	Transform m_transform;
	Mesh m_mesh;

	Vector3 m_target_position;

	/// <summary>
	/// Adds its own mesh filter and renderer and gives this object a private copy of
	/// effectMaterial, so OnDestroy can release both the mesh and that copy.
	/// </summary>
	void Awake()
	{
		m_transform = gameObject.transform;
		
		//add required compenents:    a meshfilter, and a meshrenderer (These are automatic outputs of the algorithm)
		MeshFilter filter = (MeshFilter)gameObject.AddComponent( typeof( MeshFilter ) );
		gameObject.AddComponent( typeof( MeshRenderer ) );

		m_mesh = filter.mesh;
		m_mesh.Clear();
		
		Material newMat = new Material( effectMaterial );
		gameObject.renderer.material = newMat;
	}

	public void Init( Transform owner, Transform target )
	{
		m_elapsed_time = 0;
		m_elapsed_ticktime = 0;

		m_owner = owner;
		// Vertices are written in world coordinates, so the transform goes back to the origin with
		// no rotation to make local and world positions line up.
		m_transform.position = Vector3.zero;
		m_transform.rotation = Quaternion.identity;

		m_target_position = target.position;


		
	}

	void OnDestroy()
	{
		m_mesh.Clear();
		Destroy(m_mesh);
		Destroy(gameObject.renderer.material);
	}

	int sprite_index;

	void Update()
	{
		float deltaTime = Time.deltaTime;
		m_elapsed_time += deltaTime;


		m_elapsed_ticktime += deltaTime;

		

		// sprite_index alternates between 0 and 1, which selects the left or right half of the
		// texture in BindMesh.
		if( m_elapsed_ticktime >= m_tickTime )
		{
			m_elapsed_ticktime = m_tickTime;
			sprite_index++;

			if( sprite_index >= 2 )
			{
				sprite_index = 0;
			}

		}

		BindMesh();
	}

	public bool IsAlive
	{
		get { return m_elapsed_time < m_duration; }
	}

	void BindMesh()
	{
		int numJolts = 1;

		Vector3[] vtx = new Vector3[ numJolts * 4 ];
		Vector2[] uvs = new Vector2[ numJolts * 4 ];
		int[] tri = new int[ numJolts * 6 ];
		Color[] colors = new Color[ numJolts * 4 ];

		int point = 0;
		int p2 = 0;

		Vector3 p1 = m_owner.position;
		Vector3 right = Vector3.right;
		Vector3 up = Vector3.up;

		for ( int i = 0; i < numJolts; i++ )
		{
			Vector3 n = m_target_position;


			colors[ point + 0 ] = Color.white;
			colors[ point + 1 ] = Color.white;
			colors[ point + 2 ] = Color.white;
			colors[ point + 3 ] = Color.white;
			Vector3 dir = ( n - p1 );
			dir.Normalize();

			// right is perpendicular to the beam in the horizontal plane. For a beam along +z,
			// Cross((0,0,1),(0,-1,0)) = (1,0,0), so the quad's long edges sit 0.15 to each side in
			// x.
			right = Vector3.Cross( dir, -up );

			float width = m_width;

			vtx[ point + 0 ] = n + right * width/2;
			vtx[ point + 1 ] = n - right * width/2;
			vtx[ point + 2 ] = p1 + right * width/2;
			vtx[ point + 3 ] = p1 - right * width/2;

			tri[ p2 + 0 ] = point + 0;
			tri[ p2 + 1 ] = point + 2;
			tri[ p2 + 2 ] = point + 1;

			tri[ p2 + 3 ] = point + 3;
			tri[ p2 + 4 ] = point + 1;
			tri[ p2 + 5 ] = point + 2;


			// uvs change every frame
			uvs[ point + 0 ] = new Vector2( 0 + ( sprite_index*0.5f ), 0 );
			uvs[ point + 1 ] = new Vector2( 0 + ( sprite_index*0.5f ), 1 );
			uvs[ point + 2 ] = new Vector2( 0.5f + ( sprite_index*0.5f ), 0 );
			uvs[ point + 3 ] = new Vector2( 0.5f + ( sprite_index*0.5f ), 1 );
			point = point + 4;
			p2 = p2 + 6;
			p1 = n;
		}
    
		m_mesh.Clear();  //clear the mesh (never allows the mesh object to shrink)   <- this seems a greater concern in 3.1 than 2.6
		m_mesh.vertices = vtx;
		m_mesh.colors = colors;
		m_mesh.uv = uvs;
		m_mesh.triangles = tri;
	}
}
