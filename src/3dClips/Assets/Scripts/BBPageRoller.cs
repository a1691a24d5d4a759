/*
 * Bends the attached mesh around a cone every frame. Start stores each vertex shifted 5 units
 * along x. deform maps those stored points through cone formulas driven by theta and apex, writes
 * them into a reused buffer and assigns that buffer as the mesh vertices.
 */
using UnityEngine;

public class BBPageRoller : MonoBehaviour
{
    private Mesh mesh;
    private Vector3[] originalVerts;
    private Vector3[] outputVerts;

    public float theta = 6;
    public float rho = 50;
    public float apex = -4;
    public float direction = 1;
    
    private void Start( )
    {
        MeshFilter mf = ( MeshFilter ) gameObject.GetComponent( typeof( MeshFilter ) );
        mesh = mf.mesh;

        originalVerts = new Vector3[mesh.vertexCount];
        outputVerts = new Vector3[mesh.vertexCount];

        for ( int i = 0; i < mesh.vertexCount; i++ ) {
            Vector3 pt = mesh.vertices[i];
            pt.x += 5f;
            originalVerts[i] = pt;
        }

        deform( );
    }

    private void Update()
    {
        deform( );
    }

    public void deform()
    {
        for( int i = 0 ; i < mesh.vertexCount ; i++ ) {

            Vector3 pt = originalVerts[i];
            // r is the point's distance in the x-z plane from (0, apex), and |x| never exceeds r,
            // so Asin gets a value in [-1, 1]; e.g. x = 3 and z - apex = 4 give r = 5 and
            // Asin(0.6).
            float r = Mathf.Sqrt( pt.x * pt.x + Mathf.Pow( pt.z - apex , 2 ) );
            float D = r * Mathf.Sin( theta );
            float a = Mathf.Asin( pt.x / r ) / Mathf.Sin( theta );

            Vector3 newPt;

            newPt.x = D * Mathf.Sin( a );
            newPt.y = D * ( 1.0f - Mathf.Cos( a ) ) * Mathf.Cos( theta );
            newPt.z = r + apex - D * ( 1.0f - Mathf.Cos( a ) ) * Mathf.Sin( theta );

            outputVerts[i] = newPt;
        }

        mesh.vertices = outputVerts;
    }
}
