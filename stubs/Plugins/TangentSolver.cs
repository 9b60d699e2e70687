// Stand-in of the TangentSolver script: computes a mesh's per-vertex tangents from its
// triangles, vertices, normals and uvs, the w component giving the bitangent's handedness.
using UnityEngine;

public class TangentSolver
{
	public static Vector4[] Solve(Mesh _mesh, bool _bAssign)
	{
		Vector3[] tv = _mesh.vertices, tn = _mesh.normals;
		Vector2[] tuv = _mesh.uv;
		int[] ti = _mesh.triangles;
		Vector3[] tTan = new Vector3[tv.Length], tBitan = new Vector3[tv.Length];
		for (int i = 0; i + 2 < ti.Length; i += 3)
		{
			int a = ti[i], b = ti[i + 1], c = ti[i + 2];
			Vector3 e1 = tv[b] - tv[a], e2 = tv[c] - tv[a];
			float s1 = tuv[b].x - tuv[a].x, s2 = tuv[c].x - tuv[a].x, t1 = tuv[b].y - tuv[a].y, t2 = tuv[c].y - tuv[a].y;
			float fDet = s1 * t2 - s2 * t1;
			float r = Mathf.Abs(fDet) < 1e-8f ? 0f : 1f / fDet;
			Vector3 sdir = (e1 * t2 - e2 * t1) * r, tdir = (e2 * s1 - e1 * s2) * r;
			tTan[a] += sdir; tTan[b] += sdir; tTan[c] += sdir;
			tBitan[a] += tdir; tBitan[b] += tdir; tBitan[c] += tdir;
		}
		Vector4[] tResult = new Vector4[tv.Length];
		for (int i = 0; i < tv.Length; i++)
		{
			Vector3 n = tn[i], t = (tTan[i] - n * Vector3.Dot(n, tTan[i])).normalized;
			float w = Vector3.Dot(Vector3.Cross(n, t), tBitan[i]) < 0f ? -1f : 1f;
			tResult[i] = new Vector4(t.x, t.y, t.z, w);
		}
		if (_bAssign) _mesh.tangents = tResult;
		return tResult;
	}
}
