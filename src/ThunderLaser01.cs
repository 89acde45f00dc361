/*
 * Fans out a set of thunder laser beams. Init stores a lifetime and spawns one beam per preset
 * angle. Update keeps every beam on this object's position and counts the lifetime down, and
 * MyDestroy removes the beams and then this object.
 */
using UnityEngine;
public class ThunderLaser01:AttackBase { 
	public GameObject thunderLaserPrefab;
	private Transform[] refThunderTransform;
	private float time;

	protected override void InitEachClass()
	{
		refTransform = transform;
	}

	// Update is called once per frame
	void Update () 
	{
		int _num = refThunderTransform.Length;
		for( int i = 0; i < _num; i++ ){
			if( refThunderTransform[i] != null ){
				refThunderTransform[i].position = refTransform.position;
			}
		}

		time -= Time.deltaTime;

		if( time < 0f ){
			MyDestroy();
		}
	}
	
	public void Init( int num, float time ){
		this.time = time;
		CreateThunderLaser(num);

	}

	private void CreateThunderLaser( int num ){
		float[] degree;
		const float _DEG2RAD = 3.1415926f / 180f;

		// Counts 1 to 6 have fixed angles in the x–z plane, e.g. 3 gives 75°, 90° and 105°; any
		// other count spawns nothing.
		switch( num ){
		case 1:
			degree = new float[]{ 90f };
			break;
		case 2:
			degree = new float[]{ 75f, 105f };
			break;
		case 3:
			degree = new float[]{ 75f, 90f, 105f };
			break;
		case 4:
			degree = new float[]{ 60f, 80f, 100f, 120f };
			break;
		case 5:
			degree = new float[]{ 60f, 75f, 90f, 105f, 120f };
			break;
		case 6:
			degree = new float[]{ 55f, 70f, 85f, 95f, 110f, 125f };
			break;
		default:
			return;
		}

		refThunderTransform = new Transform[num];

		for( int i = 0; i < num; i++ ){
			refThunderTransform[i] = Instantiate( thunderLaserPrefab ).transform;
			float _degree = degree[i] * _DEG2RAD;
			// An angle of 90° points the beam along +z, smaller angles lean toward +x and larger
			// ones toward −x.
			refThunderTransform[i].forward = new Vector3( MyMath.t_Cos( _degree ), 0f, MyMath.t_Sin( _degree ) );
			refThunderTransform[i].position = refTransform.position;
		}
	}

	public override void MyDestroy(){
		int _num = refThunderTransform.Length;
		for( int i = 0; i < _num; i++ ){
			if( refThunderTransform[i] != null ){
				Destroy( refThunderTransform[i].gameObject );
			}
		}

		Destroy( gameObject );
	}


}
