/*
 * Builds and draws an enemy's field of view as a flat fan mesh in local space, optionally with two
 * thin border strips along its edges, and answers whether a point lies inside it and can be seen.
 * initialize builds the meshes once; each update casts a line from the cone's origin to every edge
 * vertex against the shared occlusion layer and pulls blocked vertices back to the hit point, and
 * render draws the result with Graphics.DrawMesh. The occlusion layer is static, shared by every
 * cone, and must be set with setOcclusionLayer before any cone's Start runs its check.
 */
using UnityEngine;

public class SightCone : MonoBehaviour {
	
	private int			 m_iConeParts			= 0;
	/// <summary>
	/// Rest positions of the fan vertices at full sightDistance; updateCollisions restores
	/// unblocked vertices from here.
	/// </summary>
	private Vector3[]				m_avVertices;
	private int[]					m_aiIndexes;	
	private Vector2[]				m_aUV;
	private Vector3[]				m_avPoints;
	public	float		 triangleAmplitude		= 5.0f;
	public	float		 sightDistance			= 5.0f; 
	public	float		 sightAngle				= 90.0f; 
	private static int	 m_iOcclusionLayer		= -1;
	public	Material	 m_oMat;
	private Mesh		 m_oMesh;
	
	public	bool		 hasBorders				= false;
	public	float		 borderSize				= 0.1f;
	public Material		 m_oBorderMat;
	private Mesh		 m_oBorderMesh1;
	private Mesh		 m_oBorderMesh2;
	public float		 m_fBordersUp			= 0.05f;
	
	/////////////////////////////////////////////////////////////////////////////
	
	// Use this for initialization
	void Start () 
	{
		DebugUtils.assert( !( m_iOcclusionLayer == -1), "SightCone doesn't have a collision layer assigned. Use SightCone.setOcclusionLayer(int layer) to assign it");
	}
	
	public static void setOcclusionLayer( int _iLayer )
	{
		m_iOcclusionLayer	= _iLayer;
	}
	
	public bool initialize()
	{
		//	Debería ser posible que no exista el objeto
		if(UnityUtils.approximately(sightAngle,0.0f) && UnityUtils.approximately(sightDistance,0.0f))
		{
			// Returns false only when both angle and distance are about zero, which makes Enemy
			// drop the cone.
			return false;
		}
		
		// A zero angle with a nonzero distance still counts as a cone but builds no mesh; update
		// and render return early for it.
		if(sightAngle > 0.0f)
		{
			createSightConeMesh();
		}
		
		return true;
	}
	
	private void createSightConeMesh()
	{
		//	Tabla para crear el mesh
		m_iConeParts	= (int)(sightAngle / triangleAmplitude);
		
		// Example: a 90° cone with triangleAmplitude 5 gives 18 triangles, 20 vertices (origin,
		// first edge point and one per triangle) and 54 indices; the cast truncates, so 92° also
		// gives 18 slightly wider slices.
		int iSize		= m_iConeParts + 2;
		m_avVertices	= new Vector3[iSize];
		m_avPoints		= new Vector3[iSize];
		int iIndexes	= m_iConeParts * 3;
		m_aiIndexes		= new int[iIndexes];
		m_aUV			= new Vector2[iSize];
		
		//	Cálculo puntos
		Vector3 origDir	= Vector3.forward;
		float angle		= sightAngle * 0.5f;
		
		Vector3 newDir	= new Vector3();
		Quaternion q	= Quaternion.Euler(new Vector3(0,angle,0));
		
		// The fan starts at +half angle; each step rotates by -sightAngle/parts, so after all
		// parts it reaches -half angle, e.g. +45° down to -45° in 5° steps.
		newDir			= q * (origDir * sightDistance);
		
		Vector3 oldPoint= Vector3.zero;
		Vector3 newPoint= oldPoint + newDir;
		
		m_avVertices[0] = oldPoint;
		m_avVertices[1] = newPoint;
		
		// UV y is 0 at the origin and 1 at full range; updateCollisions lowers it for shortened
		// edges.
		m_aUV[0]		= Vector2.zero;
		m_aUV[1]		= new Vector2(1,1);
		
		q				= Quaternion.Euler(new Vector3(0,-(sightAngle / m_iConeParts),0));
		
		//	Estos puntos son comunes para el borde y para el cono, así que cojo su valor desde aquí
		for(int i = 0; i < m_iConeParts; ++i)
		{
			oldPoint	= newPoint;
			newDir		= q * newDir;
			newPoint	= newDir;
			m_avVertices[i+2]	= newPoint;
			
			m_aUV[i+2]		= new Vector2(0,1);
			
			// Each triangle joins the origin with two neighbouring edge points.
			m_aiIndexes[i*3]		= 0;
			m_aiIndexes[i*3 + 1]	= i+2;
			m_aiIndexes[i*3 + 2]	= i+1;
		}
		
		// Initialize the global cone
		m_oMesh				= new Mesh();
		
		m_oMesh.vertices	= m_avVertices;
		
		m_oMesh.triangles	= m_aiIndexes;
		
		m_oMesh.uv			= m_aUV;
		
		m_oMesh.RecalculateBounds();
		
		m_oMesh.RecalculateNormals();
		
		// Initialize the Border meshes	
		
		if(!hasBorders) return;
		
		m_oBorderMesh1		= new Mesh();
		
		m_oBorderMesh2		= new Mesh();
		
		// The same vertex, uv and index arrays serve both borders; Mesh setters copy them, so
		// overwriting the vertices for the second border leaves the first intact.
		Vector3[] vertices	= new Vector3[4];
		Vector2[] uvs		= new Vector2[4];
		int[] faces			= new int[6];
		
		//Hardcode time
		
		q 					= Quaternion.Euler(new Vector3(0,angle,0));
		
		newDir 				= q * (Vector3.forward) * sightDistance;
		Vector3 newLine		= UnityUtils.getRight(newDir,transform.up);
		
		newLine.Normalize();
		newDir.Normalize();
		
		// Each border is a quad 2·borderSize wide centred on one cone edge, running from the
		// origin to sightDistance and raised by m_fBordersUp along the transform's up.
		vertices[0]			= (-newLine * borderSize) + transform.up * m_fBordersUp;
		
		vertices[1]			= (-newLine * borderSize) + (newDir * sightDistance) + transform.up * m_fBordersUp;
		
		vertices[2]			= (newLine * borderSize) + (newDir * sightDistance) + transform.up * m_fBordersUp;
		
		vertices[3]			= (newLine * borderSize) + transform.up * m_fBordersUp;
		
		faces[0]			= 0;
		
		faces[1]			= 1;
		
		faces[2]			= 2;
		
		faces[3]			= 0;
		
		faces[4]			= 2;
		
		faces[5]			= 3;
		
		uvs[0]				= new Vector2(0,0);
		
		uvs[1]				= new Vector2(0,1);
		
		uvs[2]				= new Vector2(1,1);
		
		uvs[3]				= new Vector2(1,0);
		
		m_oBorderMesh1.vertices		= vertices;
		
		m_oBorderMesh1.triangles	= faces;
		
		m_oBorderMesh1.uv			= uvs;
		
		m_oBorderMesh1.RecalculateBounds();
		
		m_oBorderMesh1.RecalculateNormals();
		
		// The second border lies along the -half angle edge, the side of the fan's last vertex.
		q = Quaternion.Euler(new Vector3(0,-angle,0));
		
		newDir = q * (Vector3.forward*sightDistance);
		
		newLine = -Vector3.Cross(newDir, transform.up);
		newLine.Normalize();
		
		newDir.Normalize();
		
		vertices[0]					= ( -newLine * borderSize ) + transform.up * m_fBordersUp;
		
		vertices[1]					= ( -newLine * borderSize ) + ( newDir * sightDistance ) + transform.up * m_fBordersUp;
		
		vertices[2]					= ( newLine * borderSize ) + ( newDir * sightDistance ) + transform.up * m_fBordersUp;
		
		vertices[3]					= ( newLine * borderSize ) + transform.up * m_fBordersUp;
		
		m_oBorderMesh2.vertices		= vertices;
		
		m_oBorderMesh2.triangles	= faces;
		
		m_oBorderMesh2.uv			= uvs;
		
		m_oBorderMesh2.RecalculateBounds();
		
		m_oBorderMesh2.RecalculateNormals();
	}
	
	public bool isPointInside(Vector3 _vPoint)
	{
		// The test is flat on XZ, so height is ignored; e.g. in a 90° cone with range 5, a point 3
		// units away and 30° off forward is inside, while one 6 units away or 50° off is not.
		Vector2 	point 	= new Vector2(_vPoint.x, _vPoint.z);
		Vector2		center	= new Vector2(transform.position.x,transform.position.z);
		
		if(Vector2.Distance(point,center) < sightDistance)
		{
			Vector2 vPointToOrigin 	= point - center;
			vPointToOrigin.Normalize();
			
			float	fAngleFromForward = Vector2.Angle( transform.forward.toVector2xz(), vPointToOrigin);
			// Point is in the sight of the cone
			return fAngleFromForward <= ( sightAngle*0.5f);
		}
		else return false;
	}
	
	
	
	public bool isPointInSight(Vector3 _vPoint)
	{
		// A linecast hit on the occlusion layer means something blocks the view.
		return !sPhysics.linecast( transform.position, _vPoint, m_iOcclusionLayer );
	}
	
	//	Update mesh and border
	private bool updateCollisions( ref Vector3[] vertices, ref Vector2[] uvs )
	{
		bool bVerticesUpdated = false;
		
		//	Collision lines
		Vector3	vFrom = transform.position;
		
		// Starts at 1 because vertex 0 is the origin and never moves.
		for(int i = 1; i < m_avVertices.Length; ++i)
		{
			Vector3 oldVertex			= vertices[i];
			
			if(sPhysics.linecast(vFrom, transform.TransformPoint( m_avVertices[i] ), m_iOcclusionLayer))
			{
				// A blocked ray pulls the vertex back to the hit point, converted to local space,
				// and sets its uv y to the fraction of range reached, e.g. a hit 2.5 units out of
				// 5 gives 0.5.
				vertices[i] 			= transform.InverseTransformPoint( sPhysics.getLinecastPoint() );
				
				uvs[i].x = 0;
				uvs[i].y = ( (vertices[i]).magnitude / sightDistance );
			}
			else
			{
				vertices[i] 			= m_avVertices[i];
				
				uvs[i].x = 0;
				uvs[i].y = 1;
			}	
			
			//	Calculation of the borders
			if(hasBorders)
			{
				// The first and last edge vertices are the far ends of the two border strips, so
				// those corners follow the shortened edges.
				if(i == 1)
				{
					Vector3 vForward		 = vertices[i].normalized;
					
					Vector3[] aux			= m_oBorderMesh1.vertices;
					
					Vector3 newLine		= UnityUtils.getRight(vForward, transform.up);
					
					aux[1]		= vertices[i] - newLine * borderSize + transform.up * m_fBordersUp;
					aux[2]		= vertices[i] + newLine * borderSize + transform.up * m_fBordersUp;
					m_oBorderMesh1.vertices = aux;
				}
				else
				if(i == m_avVertices.Length - 1)
				{	
					Vector3 vForward	= vertices[i].normalized;
					
					Vector3[] aux		= m_oBorderMesh2.vertices;
					
					Vector3 newLine		= UnityUtils.getRight(vForward, transform.up);
					
					aux[1]				= vertices[i] - newLine * borderSize  + transform.up * m_fBordersUp;
					aux[2]				= vertices[i] + newLine * borderSize  + transform.up * m_fBordersUp;
					
					m_oBorderMesh2.vertices = aux;
				}
			}
			
			// Reports a change only when some vertex moved, so update can skip rewriting an
			// unchanged mesh.
			if(oldVertex != vertices[i])
			{
				bVerticesUpdated	= true;
			}	
		}
		return bVerticesUpdated;
	}
	
	public void update()
	{
		// Inactive objects and zero-angle cones, which have no mesh, are skipped.
		if(!gameObject.activeSelf || UnityUtils.approximately( sightAngle,0.0f)) return;
		
		//	Update Cone, incluyendo la colisión
		Vector3[] vertices			= m_oMesh.vertices;
		Vector2[] uvs				= m_oMesh.uv;
		// The mesh data is read as copies, edited and written back only when updateCollisions
		// reports a change.
		if( updateCollisions( ref vertices, ref uvs ) )
		{
			m_oMesh.vertices		= vertices;
			m_oMesh.uv				= uvs;
		}
	}
	
	/// <summary>
	/// Must be called every frame, since Graphics.DrawMesh draws only for the current frame; the
	/// transform's matrix lets the local-space mesh follow the enemy without being rebuilt.
	/// </summary>
	public void render()
	{
		if(!gameObject.activeSelf || UnityUtils.approximately( sightAngle,0.0f)) return;
		
		//	Draw method from EntityRenderer
		Graphics.DrawMesh( m_oMesh, transform.localToWorldMatrix, m_oMat, 0 );
		if(!hasBorders) return;
		Graphics.DrawMesh( m_oBorderMesh1, transform.localToWorldMatrix, m_oBorderMat, 0 );
		Graphics.DrawMesh( m_oBorderMesh2, transform.localToWorldMatrix, m_oBorderMat, 0 );
	}
	
	public void OnDrawGizmos()
	{
		int refinement				= (int) (sightAngle/5);
		float angle 				= sightAngle*0.5f;
		
		// Editor preview of the two cone edges, rotated from the world-space forward, drawn even
		// when no mesh exists.
		Gizmos.color 				= Color.green;
		Vector3 origin 				= transform.position;
		Vector3 newPoint, newDir 	= new Vector3();
		Quaternion q 				= Quaternion.Euler(new Vector3(0,angle,0));
		
		newDir = q * (transform.forward*sightDistance);
		newPoint = origin + newDir;
		Gizmos.DrawLine(origin, newPoint);
		q = Quaternion.Euler(new Vector3(0,-angle,0));
		
		newDir = q * (transform.forward*sightDistance);
		newPoint = (origin + newDir);
		Gizmos.DrawLine(origin, newPoint);
	}
	
}
