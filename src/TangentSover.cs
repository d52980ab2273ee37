using UnityEngine;

/// <summary>
/// Computes the mesh's tangents from its triangles, positions, uvs and normals.
/// </summary>
public static class TangentSover
{
    public static void Solve(Mesh mesh, bool recalculateNormals)
    {
        if (recalculateNormals)
        {
            mesh.RecalculateNormals();
        }

        Vector3[] vertices = mesh.vertices;
        Vector3[] normals = mesh.normals;
        Vector2[] uvs = mesh.uv;
        int[] triangles = mesh.triangles;

        // Per vertex, the summed directions in which u and v grow.
        var tan1 = new Vector3[vertices.Length];
        var tan2 = new Vector3[vertices.Length];

        for (int i = 0; i + 2 < triangles.Length; i += 3)
        {
            int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
            Vector3 e1 = vertices[b] - vertices[a];
            Vector3 e2 = vertices[c] - vertices[a];
            float s1 = uvs[b].x - uvs[a].x, s2 = uvs[c].x - uvs[a].x;
            float t1 = uvs[b].y - uvs[a].y, t2 = uvs[c].y - uvs[a].y;

            // Zero-area triangles (the slots tiles leaves for holes) add nothing.
            float d = s1 * t2 - s2 * t1;
            if (d == 0)
            {
                continue;
            }
            float r = 1f / d;
            Vector3 sdir = (e1 * t2 - e2 * t1) * r;
            Vector3 tdir = (e2 * s1 - e1 * s2) * r;

            tan1[a] += sdir; tan1[b] += sdir; tan1[c] += sdir;
            tan2[a] += tdir; tan2[b] += tdir; tan2[c] += tdir;
        }

        var tangents = new Vector4[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 n = normals[i];
            // Gram-Schmidt: made orthogonal to the normal, then of unit length.
            Vector3 t = (tan1[i] - n * Vector3.Dot(n, tan1[i])).normalized;
            float w = Vector3.Dot(Vector3.Cross(n, t), tan2[i]) < 0 ? -1f : 1f;
            tangents[i] = new Vector4(t.x, t.y, t.z, w);
        }
        mesh.tangents = tangents;
    }
}
