/*
 * Builds a decorative stack of tiles around a target point and swings this object, used as a
 * camera, back and forth around it. Awake places the camera 3.5 units below and behind the target
 * and aims it there. Start parses level layout 1 into a grid and spawns a randomly chosen tile
 * prefab at each marked cell, then tilts the camera 45 degrees. CopyLevelBuffer must run before
 * CreateCube, because CreateCube reads the grid, sizes and tile count it fills. Update alternates
 * 10-second rotation phases around the Z axis through the target.
 */
using UnityEngine;

public class MenuAniProc : MonoBehaviour
{
	public Transform target;
	Quaternion quatAng;

	private GameObject[] childCubeObj;      //寫入全域變數 500
	/// <summary>
	/// Indexed [column, row, layer]; each cell holds 0, '#' or '@'.
	/// </summary>
	private int[,,] childCubeObjLoc;        //寫入全域變數  30 x 30 x 10

	public static string[] TabDefName = {"Mjbox_w1","Mjbox_w2","Mjbox_w3","Mjbox_w4","Mjbox_w5","Mjbox_w6","Mjbox_w7","Mjbox_w8","Mjbox_w9","Mjbox_c1","Mjbox_c2","Mjbox_c3","Mjbox_c4","Mjbox_c5","Mjbox_c6","Mjbox_c7","Mjbox_c8","Mjbox_c9","Mjbox_t1","Mjbox_t2","Mjbox_t3","Mjbox_t4","Mjbox_t5","Mjbox_t6","Mjbox_t7","Mjbox_t8","Mjbox_t9","Mjbox_ee","Mjbox_ss","Mjbox_ww","Mjbox_nn","Mjbox_cc","Mjbox_ff","Mjbox_bb"};

	private float MasterStepX = 0.27f;
	private float MasterStepY = 0.37f;
	private float MasterStepZ = 0.2f;

	private int DefMaxX;
	private int DefMaxY;
	private int DefMaxZ;
	private int CardDefAmount;
	/// <summary>
	/// When one of these timers runs out it restarts the other, so after Start only one phase is
	/// running at a time.
	/// </summary>
	private float CamRotRTime;
	private float CamRotLTime;


	private Vector3 TarPos;

	private float DevScale;
	private float DevVScale;
	private Vector3 targetPosition;

	void Awake()
	{
		childCubeObj = new GameObject[500];
		childCubeObjLoc = new int[30,30,10];

		TarPos = target.transform.position;
		Vector3 campos = TarPos;
		campos.z = campos.z - 3.5f;
		campos.y = campos.y - 3.5f;
		
		transform.position = campos;
		transform.LookAt(target.transform);

		TarPos = target.transform.position;
	}

	void Start() 
	{
		CreateLevel(1);
		transform.RotateAround(TarPos,-Vector3.forward, 45);
		CamRotRTime = 10;
	}
	
	void CreateLevel(int val)
	{
		CopyLevelBuffer(val);
		CreateCube(0);
	}

	// Update is called once per frame
	void Update () 
	{
		if(CamRotRTime > 0)
		{
			CamRotRTime -= Time.deltaTime;
			if(CamRotRTime <= 0)
			{
				CamRotLTime = 10;
			}
			// At 7 degrees per second, a 10-second phase turns 70 degrees before reversing.
			transform.RotateAround(TarPos,Vector3.forward, Time.deltaTime*7);
		}

		if(CamRotLTime > 0)
		{
			CamRotLTime -= Time.deltaTime;
			if(CamRotLTime <= 0)
			{
				CamRotRTime = 10;
			}
			transform.RotateAround(TarPos,-Vector3.forward, Time.deltaTime*7);
		}
	}


	/// <summary>
	/// Reads up to 1000 layout characters of entry rel from LevelTable0.TabDef0. '-' ends a row,
	/// '+' ends a layer, 'z' ends the layout, '#' and '@' mark tiles, and any other character
	/// leaves a gap. The column and row counters restart at 1, so index 0 stays empty.
	/// </summary>
	void CopyLevelBuffer(int rel)
	{
		int i,w,k;
		//重新定義區域變數childCubeObjLoc

		for(w=0;w<9;w++)
		{
			for(k=0;k<30;k++)
			{
				for(i=0;i<30;i++)
				{
					childCubeObjLoc[i,k,w] = 0; //30 x 30 x 10
				}
			}
		}


		int ik = 0;
		int m,n;
		int DefMaX = 0;
		int DefMaY = 0;
		int DefMaZ = 0;
		
		i=1;
		k=1;
		w=0;
		n = 0;
		for(m=0;m<1000;m++)
		{
			ik = LevelTable0.TabDef0[rel][m];
			
			//偵測換行
			if(ik == 0x2D)
			{
				k++;
				DefMaX = i-1;
				i=1;
			}
			//偵測換層
			else if(ik == 0x2B)
			{
				w++;
				DefMaY = k;
				i = 1;
				k = 1;
			}
			//偵測為結束符號
			else if(ik == 0x7A)   // = 'z'
			{
				DefMaZ = w;
				// Forces the loop condition false so parsing stops at the 'z' marker.
				m = 999999;
			}
			//偵測為物體0
			else if(ik == 0x23)     // '#'
			{
				childCubeObjLoc[i,k,w] = ik;
				n++;
				i++;
			}
			//偵測為物體1
			else if(ik == 0x40)     // '@'
			{
				childCubeObjLoc[i,k,w] = ik;
				n++;
				i++;
			}
			//偵測為空白或其他字元
			else
			{
				i++;
			}
		}

		CardDefAmount = n;
		// For example, a row "###-" reaches '-' with i at 4, giving DefMaX 3 and DefMaxX 4, so
		// CreateCube scans columns 1 to 3.
		DefMaxX = DefMaX+1;
		DefMaxY = DefMaY+1;
		DefMaxZ = DefMaZ;
	}

	/// <summary>
	/// Centres the columns on the target, using integer division. With DefMaxX 4, column 1 gives
	/// (0-2+1)*0.27 = -0.27 and column 3 gives +0.27. With DefMaxX 5, column 1 gives (0-2+0.5)*0.27
	/// = -0.405. '@' tiles shift half a step left.
	/// </summary>
	float CalcLocPointX(int rex,int rez,int check)
	{
		float dif;
		rex -= 1;
		if((DefMaxX&0x01) == 0x00)
		{
			dif = (rex-DefMaxX/2+1)*MasterStepX;
		}
		else
		{
			dif = (rex-DefMaxX/2+0.5f)*MasterStepX;
		}

		if(check != 0)
		{
			dif -= 0.5f*MasterStepX;
		}
		return dif;
	}


	float CalcLocPointY(int rey)
	{
		rey -= 1;

		float dif = ((rey-DefMaxY/2+0.7f)*MasterStepY);
		
		return dif;
	}


	float CalcLocPointZ(int rez)
	{
		rez -= 1;
		// Layer 0 gives +0.2 and layer 1 gives 0, so each later layer sits 0.2 lower on Z.
		float dif = (-(rez*MasterStepZ));  
		return dif;
	}

	void CreateCube(int val)
	{
		int i,k,w;
		float tx;
		float ty;
		float tz;
		Vector3 vector3; 
		Object gameCreate = null;
		int m = 0;

		for(w=0;w<DefMaxZ;w++)
		{
			
			for(k=1;k<DefMaxY;k++)
			{
				for(i=1;i<DefMaxX;i++)
				{
					int q2;
					
					// Rows are read as DefMaxY-k while ty uses k, so the first text row is placed
					// highest.
					if(childCubeObjLoc[i,DefMaxY-k,w] == 0x23)
					{
						q2 = 0;
					}
					else if(childCubeObjLoc[i,DefMaxY-k,w] == 0x40)
					{
						q2 = 1;
					}
					else
					{
						q2 = -1;
					}
					
					
					if(q2 < 0)
					{
						continue;
					}
					
					tx = CalcLocPointX(i,w,q2);
					ty = CalcLocPointY(k);
					tz = CalcLocPointZ(w);
					// The integer maximum is exclusive, so this yields 0 to 33, covering all 34
					// names.
					int rk = Random.Range(0,34);
					vector3 = new Vector3(tx,ty,tz); 
					gameCreate = Resources.Load("MjBox/"+TabDefName[rk]);
					vector3 += TarPos;

					quatAng.eulerAngles = new Vector3(0f,0f,0f);
					childCubeObj[m] = Instantiate(gameCreate,vector3,quatAng) as GameObject; 
					quatAng.eulerAngles = new Vector3(0f,0f,0f);


					m++;
					// Spawning stops once all parsed tiles are placed.
					if(m >= CardDefAmount)
					{
						return;
					}
					
				}
			}
		}
	}
}
