// Example host's mini game 5 (LancePierre): its own parts and values. Beyond the trigger, away
// from the start, two rows of boxes stand on a rock (two of them bonus boxes: the star and the
// bomb); around it lies a trigger just above the ground, so a box knocked off the rock breaks.
// The slingshot's parent gives the camera's pose while aiming; the stone rests in the elastic
// and is dragged on a sloping plane before the camera, so a pull back and down throws it ahead
// and up.
using UnityEngine;

public static partial class Scenes
{
	static Transform Solid(Transform _trsfGame, string _sName, Vector3 _vLocal, Vector3 _vSize, bool _bTrigger)
	{
		Transform trsf = Point(_trsfGame, _sName, _vLocal, _vLocal - Vector3.forward);
		BoxCollider box = trsf.gameObject.AddComponent<BoxCollider>();
		box.size = _vSize;
		box.isTrigger = _bTrigger;
		return trsf;
	}

	static LANROREX_Game GameLancePierre(LANROREX_Variables _scrptVariables)
	{
		// eight boxes of 10 and one combo make 90 at most
		GAME_LancePierre scrptGame = MiniGame<GAME_LancePierre>(_scrptVariables, 5, new[] { 20, 50, 80 });
		Transform trsf = scrptGame.transform;

		// the ground, the rock and the trigger where the boxes fall
		Transform trsfDecor = Point(trsf, "LancePierreDecor", Vector3.zero, -Vector3.forward);
		Solid(trsf, "Ground", new Vector3(0, -3.5f, -15), new Vector3(80, 2, 80), false).parent = trsfDecor;
		Solid(trsf, "Rock", new Vector3(0, -1.25f, -8.1f), new Vector3(6, 2.5f, 3), false).parent = trsfDecor;
		Solid(trsf, "Fall", new Vector3(0, -2f, -15), new Vector3(80, 1, 80), true).parent = trsfDecor;

		// the boxes, each on the rock, and the broken box they leave
		scrptGame.trsfBoxesParent = Point(trsf, "Boxes", Vector3.zero, -Vector3.forward);
		for (int i = 0; i < 10; i++)
		{
			Transform trsfBox = Solid(trsf, "Box" + i, new Vector3(i % 5 - 2, 0.4f, i < 5 ? -7.5f : -8.7f), new Vector3(0.8f, 0.8f, 0.8f), false);
			trsfBox.parent = scrptGame.trsfBoxesParent;
			Rigidbody rgd = trsfBox.gameObject.AddComponent<Rigidbody>();
			rgd.mass = 0.5f;
			rgd.drag = 1f;
			trsfBox.gameObject.AddComponent<MeshRenderer>();
			AiCaisse scrptCaisse = trsfBox.gameObject.AddComponent<AiCaisse>();
			scrptCaisse.bBonus = i == 0 || i == 4;
			scrptCaisse.iBonusType = i == 0 ? (int)LANROREX_Statics.eBonus.Explode : (int)LANROREX_Statics.eBonus.Invincible;
		}
		GameObject goExploded = Engine.NewTemplate("BoxExploded");
		goExploded.AddComponent<Animation>().AddClip(AnimClip("break", 1f, WrapMode.Once), "break");
		scrptGame.trsfExplodedBoxToInstantiate = goExploded.transform;

		// the slingshot's parent: the camera's pose while aiming
		Transform trsfElements = Point(trsf, "LancePierreElements", new Vector3(0, 1.5f, 3), new Vector3(0, 0.4f, -8));
		GameObject goLancePierre = new GameObject("LancePierre");
		goLancePierre.transform.parent = trsfElements;
		goLancePierre.transform.localPosition = new Vector3(0.3f, -0.45f, 2.2f);
		goLancePierre.transform.localRotation = Quaternion.identity;
		Animation anim = goLancePierre.AddComponent<Animation>();
		anim.AddClip(AnimClip("idle", 1f, WrapMode.Loop), "idle");
		anim.AddClip(AnimClip("idletendu", 1f, WrapMode.ClampForever), "idletendu");
		anim.AddClip(AnimClip("throw", 0.5f, WrapMode.Once), "throw");
		AiLancePierre scrptLancePierre = goLancePierre.AddComponent<AiLancePierre>();
		scrptLancePierre.trsfPointZero = LocalPoint(goLancePierre.transform, "PointZero", new Vector3(0, 0.2f, 0));
		scrptLancePierre.trsfElasticPierre = LocalPoint(goLancePierre.transform, "ElasticPierre", new Vector3(0, 0.2f, 0));
		scrptLancePierre.trsfBoneElastic = LocalPoint(goLancePierre.transform, "BoneElastic", new Vector3(0, 0.2f, 0));
		// the stone lets go of the elastic in this zone past the fork
		Transform trsfDetach = LocalPoint(goLancePierre.transform, "Detach", new Vector3(0, 0.2f, 1.1f));
		trsfDetach.gameObject.layer = LayerMask.NameToLayer("BonusGeneric");
		BoxCollider boxDetach = trsfDetach.gameObject.AddComponent<BoxCollider>();
		boxDetach.size = new Vector3(3, 3, 1.4f);
		boxDetach.isTrigger = true;

		// the stone rests in the elastic, facing the camera (it is pushed along its back)
		scrptLancePierre.trsfPierreInitPos = LocalPoint(trsfElements, "PierreInitPos", new Vector3(0.3f, -0.25f, 2.2f));
		scrptLancePierre.trsfPierreInitPos.localRotation = Quaternion.Euler(0, 180, 0);
		GameObject goPierre = new GameObject("Pierre");
		goPierre.layer = LayerMask.NameToLayer("Bonus");
		goPierre.transform.parent = trsfElements;
		goPierre.transform.position = scrptLancePierre.trsfPierreInitPos.position;
		goPierre.transform.rotation = scrptLancePierre.trsfPierreInitPos.rotation;
		goPierre.AddComponent<SphereCollider>().radius = 0.15f;
		goPierre.AddComponent<Rigidbody>().useGravity = false;
		goPierre.AddComponent<ParticleEmitter>().emit = false;
		AiPierre scrptPierre = goPierre.AddComponent<AiPierre>();
		scrptPierre.trsfOursin = LocalPoint(goPierre.transform, "Oursin", Vector3.zero);
		scrptPierre.trsfOursin.gameObject.AddComponent<ParticleEmitter>().emit = false;
		scrptPierre.trsfEtoile = LocalPoint(goPierre.transform, "Etoile", Vector3.zero);
		scrptLancePierre.scrptPierre = scrptPierre;
		scrptGame.scrptLancePierre = scrptLancePierre;
		scrptGame.scrptPierre = scrptPierre;

		// the plane the stone is dragged on, sloping down toward the camera through the fork
		Transform trsfDrag = LocalPoint(trsfElements, "DragPlane", new Vector3(0.3f, -0.25f, 2.2f));
		trsfDrag.localRotation = Quaternion.Euler(-10, 0, 0);
		trsfDrag.gameObject.layer = LayerMask.NameToLayer("SmallCullingDistance");
		BoxCollider boxDrag = trsfDrag.gameObject.AddComponent<BoxCollider>();
		boxDrag.size = new Vector3(4, 0.01f, 4);
		boxDrag.isTrigger = true;

		// the cameras: the aim, the target it keeps, and the view of the boxes while a stone flies
		scrptGame.trsfVisee = LocalPoint(trsfElements, "Visee", new Vector3(0, 0, 5));
		scrptGame.trsfCameraTarget = Point(trsf, "CameraTarget", new Vector3(0, 0.4f, -8), new Vector3(0, 0.4f, -9));
		scrptGame.trsfCameraTargetInit = Point(trsf, "CameraTargetInit", new Vector3(0, 0.4f, -8), new Vector3(0, 0.4f, -9));
		scrptGame.trsfCameraLooker = Point(trsf, "CameraLooker", new Vector3(6, 3, -2), new Vector3(0, 0, -8));

		// the game's parts wake with it (the slingshot and the stone on their own: by then they
		// hang under the camera)
		scrptGame.trsfObjsToActivate = new[] { trsfDecor, scrptGame.trsfBoxesParent, trsfElements, goLancePierre.transform, goPierre.transform };
		foreach (Transform t in scrptGame.trsfObjsToActivate) t.gameObject.SetActiveRecursively(false);
		return scrptGame;
	}

	static Transform LocalPoint(Transform _trsfParent, string _sName, Vector3 _vLocal)
	{
		Transform trsf = new GameObject(_sName).transform;
		trsf.parent = _trsfParent;
		trsf.localPosition = _vLocal;
		trsf.localRotation = Quaternion.identity;
		return trsf;
	}
}
