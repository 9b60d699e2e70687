using UnityEngine;

public class LANROREX_CharacterTangentSolver : MonoBehaviour
{
    public SkinnedMeshRenderer[] tMeshToTangentSolve;
	
	void Start()
	{
        foreach (SkinnedMeshRenderer mesh in tMeshToTangentSolve)
        {
            TangentSolver.Solve(mesh.sharedMesh, true);
        }
	}
	
	void Update()
	{
	}
}
