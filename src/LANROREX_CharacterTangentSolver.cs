/*
 * At Start, runs TangentSolver.Solve once on each listed renderer's shared mesh.
 */
using UnityEngine;

public class LANROREX_CharacterTangentSolver : MonoBehaviour
{
    public SkinnedMeshRenderer[] tMeshToTangentSolve;
	
	void Start()
	{
        foreach (SkinnedMeshRenderer oSkinnedMeshRenderer in tMeshToTangentSolve)
        {
            TangentSolver.Solve(oSkinnedMeshRenderer.sharedMesh, true);
        }
	}
	
	void Update()
	{
	}
}
