using UnityEngine;

namespace TeldeRia.Util
{
    // Mesh helpers for merging a role's parts into one mesh.
    public static class NKMeshTool
    {
        // A copy of source whose only sub-mesh is the sub-mesh subIndex of source.
        public static Mesh CreateMesh(Mesh source, int subIndex)
        {
            Mesh mesh = new Mesh();
            mesh.vertices = source.vertices;
            mesh.normals = source.normals;
            mesh.tangents = source.tangents;
            mesh.uv = source.uv;
            mesh.uv2 = source.uv2;
            mesh.boneWeights = source.boneWeights;
            mesh.bindposes = source.bindposes;
            mesh.triangles = source.GetTriangles(subIndex);
            return mesh;
        }
    }
}
