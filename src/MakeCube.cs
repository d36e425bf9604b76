/*
 * Builds and runs a tile-matching board in Unity. A text layout of '#' and '@' cells is parsed
 * into a grid of up to 32×14×12 cells, and a shuffled buffer of face ids is dealt onto it as
 * prefabs parented under the MjMast object. A tapped tile's name is passed to SeledObject. A tile
 * can be picked when nothing covers it and at least one side on its layer is open; picking two of
 * the same face removes both with a slide-and-shrink animation and adds score. Update drives the
 * timers: removal and score pop-up animations, the final-flag delay, hint expiry, the busy lock,
 * reshuffle retries, the free-tile recount after a match, and reshuffle movement. A StartFile or
 * StartRandom method must run first; each parses a layout, deals faces, creates tiles and masks,
 * and sets RepTime so the next frames reshuffle until a free pair exists.
 */
using UnityEngine;
using System.IO;

public class MakeCube : MonoBehaviour
{
		/// <summary>
		/// Scratch rotation shared by every Instantiate call here; each user sets it and resets it
		/// to identity afterwards, so the particle methods that pass it unchanged spawn with no
		/// rotation.
		/// </summary>
		private Quaternion quatAng;

		/// <summary>
		/// Parent of all tiles, masks and hint boxes; its world position is added to the local grid
		/// positions when move targets are computed.
		/// </summary>
		private GameObject MjMastObj;

		/// <summary>
		/// Tile objects indexed from 1; slot 0 stays unused so that a grid index of 0 or -1 means
		/// an empty cell.
		/// </summary>
		private GameObject[] childCubeObj;
		/// <summary>
		/// Layout of each cell as a character code ('#', '@' or 0), indexed [column, row, layer];
		/// it does not change when tiles are removed or shuffled.
		/// </summary>
		private int[,,] childCubeObjLoc;
		/// <summary>
		/// Index into childCubeObj of the tile now in each cell, or -1 when the cell is empty;
		/// shuffles and removals rewrite this array, not the layout.
		/// </summary>
		private int[,,] childCubeObjIdx;
		/// <summary>
		/// Face id of the tile in each cell; two tiles match when these are equal.
		/// </summary>
		private int[,,] childCubeObjType;
		/// <summary>
		/// Position a tile started from when its current move began.
		/// </summary>
		private Vector3[,,] childCubeObjOrgPos;
		/// <summary>
		/// Start-to-target distance of the current move; movers multiply speed by it so every tile
		/// in a move arrives in about the same time.
		/// </summary>
		private float[,,] childCubeObjDistance;
		private GameObject childCubeMask0;
		private GameObject childCubeMask1;
		private GameObject childCubeHint0;
		private GameObject childCubeHint1;
		/// <summary>
		/// 1 for each tile that MaskCanbeSelect found free, 0 otherwise.
		/// </summary>
		private int[,,] childCubeObjEnChk;
		/// <summary>
		/// 1 for each free tile already counted in a pair during CheckAllEnPair, so no tile counts
		/// in two pairs.
		/// </summary>
		private int[,,] childCubeObjTempB;

		/// <summary>
		/// Up to ten removal-animation slots; an index of 0 or below marks a free slot.
		/// </summary>
		private int[] childPreRemovedCubeIdx;
		private int[] childPreRemovedCubeStep;
		private float[] childPreRemovedCubeTime;
		private float[] childPreRemovedCubeObjDistance;
		private Vector3[] childPreRemovedCubeObjNewPos;

		/// <summary>
		/// Speed factor shared by every removal slot; each new removal overwrites it.
		/// </summary>
		private float MoveSpeedStep;

		/// <summary>
		/// Grid extents set by the layout parser; column and row 0 are left empty as a border, so
		/// neighbour checks at x-1 stay inside the arrays.
		/// </summary>
		public static int DefMaxX = 0;
		public static int DefMaxY = 0;
		public static int DefMaxZ = 0;

		/// <summary>
		/// Spacing between cells in world units; Start overrides these per style.
		/// </summary>
		float MasterStepX = 0.26f;	
		float MasterStepY = 0.26f;	
		float MasterStepZ = 0.17f;	
		
		/// <summary>
		/// Vertical offset in cells added by CalcLocPointY to lift the board.
		/// </summary>
		float ScrOffsetY;

		/// <summary>
		/// Seconds left in the current reshuffle move; MoveRandom runs only while this is above
		/// zero.
		/// </summary>
		float MoveTime = 0;
		float MoveSpeed = 0;
		/// <summary>
		/// False until the first reshuffle, which RandomStartup makes nearly instant so the opening
		/// deal is not animated.
		/// </summary>
		bool RandomRunedFlag = false;

		/// <summary>
		/// Countdown to a reshuffle; when it reaches zero, Update deals new positions until a pair
		/// is available.
		/// </summary>
		public static float RepTime = 0;

		/// <summary>
		/// Input lock in seconds; SeledObject, SetHint and SetReshuffle do nothing while it is
		/// above zero.
		/// </summary>
		public static float BusyTime = 0;

		GameObject CubeManager;
		
		public Camera _camPlayer;
	
		int enPairSel1 = 0; 
		int enPairSel2	= 0;
		/// <summary>
		/// Cells of the last matching free pair found by CheckAllEnPair, or -1 when none; SetHint
		/// shows these two cells.
		/// </summary>
		int enPairHitX1 = -1;
		int enPairHitY1 = -1;
		int enPairHitZ1 = -1;
		int enPairHitX2 = -1;
		int enPairHitY2 = -1;
		int enPairHitZ2 = -1;

		/// <summary>
		/// Number of disjoint free pairs found by the last CheckAllEnPair.
		/// </summary>
		public static int enPairAmount = 0;
		/// <summary>
		/// Asks MoveRandom to count pairs once after a single free tile has been moved to the
		/// bottom layer.
		/// </summary>
		bool CheckAllEnPairFlag = false;
		
		/// <summary>
		/// Set by Update once FinalDelayTime runs out after the last pair is removed.
		/// </summary>
		public static bool FinalFlag = false;
		float FinalDelayTime = 0;
		GameObject SeledExpFinal;


		//for select two
		int TouchType0;
		int TouchType1;
		/// <summary>
		/// Cell parsed from the tapped tile's name by GetTouchedIndexXY.
		/// </summary>
		int TouchLocXR;
		int TouchLocYR;
		int TouchLocZR;

		/// <summary>
		/// Cell of the first selected tile.
		/// </summary>
		int TouchLocX0;
		int TouchLocY0;
		int TouchLocZ0;
		/// <summary>
		/// Cell of the second selected tile.
		/// </summary>
		int TouchLocX1;
		int TouchLocY1;
		int TouchLocZ1;

		/// <summary>
		/// Last free tile found by MaskCanbeSelect; CalcZAmount reads it when exactly one tile is
		/// free.
		/// </summary>
		int SelectOneOnlyX;
		int SelectOneOnlyY;
		int SelectOneOnlyZ;


		/// <summary>
		/// Number of tiles selected so far in the current pick: 0 or 1 between taps.
		/// </summary>
		public static int SeledCount = 0;
		string SeledName0;
		string SeledName1;
		Vector3 SeledPos0;
		Vector3 SeledPos1;

		
		GameObject SeledExp;
		GameObject SeledExp1;

		GameObject HintExpObj;
		GameObject HintExpObj1;

		Vector3 TrackPos0;
		Vector3 TrackPos1;

		int TrackPosCount;
		float DrawLineTime;


		GameObject childLinePoint0;
		GameObject childLinePoint1;
		GameObject childLineLine0;
		GameObject childLineLine1;
		GameObject childLineLine2;

		/// <summary>
		/// Short delay after a match before the free tiles are recounted in Update.
		/// </summary>
		float MaskCanbeSelectTime;
		/// <summary>
		/// Seconds left before Update destroys the hint boxes.
		/// </summary>
		float ShowHintTime;

		/// <summary>
		/// CardDefAmount is the tile count in the layout; CardAmount counts down by two per match
		/// and ends the game at 0.
		/// </summary>
		public static int CardDefAmount = 0;
		public static int CardAmount = 0;

		/// <summary>
		/// Layout text collected by LoadData and parsed by CopyLevelBufferFile.
		/// </summary>
		public static string FileTabDef0;

		/// <summary>
		/// Face id for each tile in creation order, filled by SetLevel0Init and read by CreateCube.
		/// </summary>
		int[] TabDefBuf = new int[500];
		
		bool ChooseFlowerFlag = false;
		
		//for Extension Score
		bool[] ExtObjectExist = new bool[200];
		/// <summary>
		/// Slots for score pop-up objects, each living ExtObjectTime seconds while rising toward
		/// ExtObjectNewPos.
		/// </summary>
		GameObject[] ExtObject = new GameObject[200];
		float[] ExtObjectTime = new float[200];
		Vector3[] ExtObjectNewPos = new Vector3[200];

		
		
		/// <summary>
		/// Resource paths for style 1; the name at each position belongs to the face id at the same
		/// position in TabDefInitFr.
		/// </summary>
		public static string[] TabDefNameFr = new string[40]
		{
		
		
		"fruitbox/f_01", "fruitbox/f_02", "fruitbox/f_03", "fruitbox/f_04","fruitbox/f_05", "fruitbox/f_06", "fruitbox/f_07", "fruitbox/f_08",
		"fruitbox/f_09", "fruitbox/f_10", "fruitbox/f_11", "fruitbox/f_12","fruitbox/f_13", "fruitbox/f_14", "fruitbox/f_15", "fruitbox/f_16",
		"fruitbox/f_17", "fruitbox/f_18", "fruitbox/f_19", "fruitbox/f_20","fruitbox/f_21", "fruitbox/f_22", "fruitbox/f_23", "fruitbox/f_24",
		"fruitbox/f_25", "fruitbox/f_26", "fruitbox/f_27", "fruitbox/f_28","fruitbox/f_29", "fruitbox/f_30", "fruitbox/f_31", "fruitbox/f_32",
		"fruitbox/f_33", "fruitbox/f_34", "fruitbox/f_35", "fruitbox/f_36","fruitbox/f_37", "fruitbox/f_38", "fruitbox/f_39", "fruitbox/f_40"
		
		};

	
	/// <summary>
	/// Selection mask and hint box prefabs for style 1.
	/// </summary>
	string BoxMaskNameFr =  "DimBox/DimBoxMask";
	string BoxHintNameFr =  "DimBox/DimBoxHint";


	void Awake()
		{
		}
		/// <summary>
		/// Allocates the grids and animation slots, picks cell spacing from MenuScript.SelStyle,
		/// and resets the shared flags; no level exists until a Start method runs.
		/// </summary>
		void Start ()
	{		

		// Layout, index, position and distance grids have 12 layers, while type, free and pair
		// marks have 10.
		childCubeObj = new GameObject[300];
		childCubeObjLoc = new int[32, 14, 12];
		childCubeObjIdx = new int [32, 14, 12];
		childCubeObjOrgPos = new Vector3 [32, 14, 12];
		childCubeObjType = new int [32, 14, 10];
		childCubeObjDistance = new float[32, 14, 12];
		childCubeObjEnChk = new int[32, 14, 10];
		childCubeObjTempB = new int[32, 14, 10];

		childPreRemovedCubeIdx = new int [12];
		childPreRemovedCubeStep = new int [12];
		childPreRemovedCubeTime = new float [ 12];
		childPreRemovedCubeObjDistance = new float [ 12];
		childPreRemovedCubeObjNewPos = new Vector3 [ 12];

		//Cube Master set...
		if(MenuScript.SelStyle == 2)
		{
			MasterStepX = 0.26f;	
			MasterStepY = 0.26f;	
			MasterStepZ = 0.17f;	
		}
		else if(MenuScript.SelStyle == 1)
		{
			MasterStepX = 0.26f;	
			MasterStepY = 0.26f;	
			MasterStepZ = 0.17f;	
		}
		else
		{
			// Styles other than 1 and 2 get taller rows.
			MasterStepX = 0.26f;	
			MasterStepY = 0.36f;	
			MasterStepZ = 0.17f;	
		}
		//Do Start for CubeCreate...
		MjMastObj = GameObject.Find("MjMast");

		//run system...
		ScrOffsetY = 1f * 0.4f; 
		// Negative so Update's final countdown stays idle until the last pair sets it.
		FinalDelayTime = -1f;
		FinalFlag = false;
		SeledCount = 0;
		//The Last...
		RandomRunedFlag = false;
	}
	//Start Prop...
	void StartFile(int rel)
	{
		// Reads the layout from mjdef.txt and deals it; the loop below clears the previous board
		// first.
		FinalFlag = false;
		//Remove the level on the board, its masks and hints...
		for(int i=0;i<MjMastObj.transform.childCount;i++)
		{
			// Destroy takes effect at the end of the frame, so childCount is unchanged while this
			// loop runs and each child is visited.
			Destroy(MjMastObj.transform.GetChild(i).gameObject);
		}
		SeledCount = 0;
		// Order matters: the text is loaded, then parsed into the grid and counts, then faces are
		// dealt for that count, then tiles and masks are created.
		LoadData();
		CopyLevelBufferFile();

		
		SetLevel0Init(CardDefAmount);
		CreateCube(0);
		CreateMaskCube();
		
		//The Last...
		RepTime = 0.01f;
	}
	//Start Prop...
	void StartRandom0(int rel)
	{
		// Same sequence as StartFile, but the layout comes from a compiled table chosen by rel;
		// the board is not cleared here.
		FinalFlag = false;
		CopyLevelBufferC0(rel);

		
		SetLevel0Init(CardDefAmount);
		CreateCube(0);
		CreateMaskCube();
		
		//The Last...
		RepTime = 0.01f;
	}
	//Start Prop...
	void StartRandom1(int rel)
	{
		FinalFlag = false;
		CopyLevelBufferC1(rel);

		
		SetLevel0Init(CardDefAmount);
		CreateCube(0);
		CreateMaskCube();
		
		//The Last...
		RepTime = 0.01f;
	}
	//Start Prop...
	void StartRandom2(int rel)
	{
		FinalFlag = false;
		CopyLevelBufferC2(rel);

		
		SetLevel0Init(CardDefAmount);
		CreateCube(0);
		CreateMaskCube();
		
		//The Last...
		RepTime = 0.01f;
	}

	/// <summary>
	/// Runs the animations first, then the timers, and moves reshuffled tiles last, so a reshuffle
	/// dealt this frame starts moving in the same frame.
	/// </summary>
	void Update ()
	{		
	
		PreRemovedCubeProc();
		MoveExpProc();
		
		//game end and delay for final exp...
		if(FinalDelayTime > 0)
		{
			// Once the delay set after the last match runs out, FinalFlag is raised.
			FinalDelayTime -= Time.deltaTime;
			if(FinalDelayTime <= 0)
			{
				FinalFlag = true;
			}
		}
		
		//for hint show tm check...
		if(ShowHintTime > 0)
		{
			// The hint boxes are removed on the frame the timer drops below zero.
			ShowHintTime -= Time.deltaTime;
			if(ShowHintTime < 0)
			{
				if(childCubeHint0 != null){
					Destroy(childCubeHint0);
				}
				if(childCubeHint1 != null){
					Destroy(childCubeHint1);
				}
			}
		}


		//for busy time...
		if(BusyTime >= 0)
		{
			// Counts below zero and stops there; callers test BusyTime > 0.
			BusyTime -= Time.deltaTime;
		}
		//for restart...
		int ii;
		int Count;

		//Retry Timer...
	if(RepTime >0) 
	{
				// When the timer expires, new positions are dealt up to 500 times until at least
				// one free pair exists; each try permutes the current assignment again, and
				// nothing moves until MoveRandom runs.
				RepTime -= Time.deltaTime;
				if(RepTime <= 0) 
				{
						//You can Reset Random Start here...
						for (ii = 0; ii < 500; ii++) {
								// RandomStartup sets the targets, MaskCanbeSelect marks free tiles
								// and clears pair marks, and CheckAllEnPair counts pairs; this
								// order is required.
								RandomStartup ();
								MaskCanbeSelect ();
								Count = CheckAllEnPair ();
								if (Count > 0)
										break;
						}
				}
	}
	
	//for update mask...
	if(MaskCanbeSelectTime >0){
		MaskCanbeSelectTime -= Time.deltaTime;
		if(MaskCanbeSelectTime <=0){
			// Runs one frame after a match; the count of free tiles decides the next step.
			Count = MaskCanbeSelect();
				if(Count == 1)
				{
					// With exactly one free tile no pair is possible, so that tile is moved to an
					// open bottom-layer cell and animated there.
					Count = CalcZAmount();
					MoveSpeed = 3.25f;
					MoveTime = 1.2f;
					BusyTime = 1.2f;
					if(Count == 1)
					{
							// Pairs are counted after the moved tile arrives, in MoveRandom.
							CheckAllEnPairFlag = true;
					}
				}
				else
				{
					// With zero or several free tiles, pairs are counted now; none means a
					// reshuffle in 1.5 s, with input locked and any hint cut short.
					Count = CheckAllEnPair();
					if(Count == 0)
					{
						if(ShowHintTime > 0.1f) 
						{
							ShowHintTime = 0.1f; 
						}
						RepTime = 1.5f;
						BusyTime = 2f;
					}
				}
		}
	}

	//Move procilize 
	MoveRandom();

}
	
	/// <summary>
	/// Fills TabDefBuf with amount face ids in matching sets. The 34 style faces are shuffled
	/// first, so each level uses a random subset, and then the buffer itself is shuffled.
	/// </summary>
	void SetLevel0Init(int amount)
	{
		int i,w;
		int a,b,c,d;
		// Only the first 34 entries are filled from the style table.
		int[] faces = new int[42];
		
		//Set Dimension Start...

		if(MenuScript.SelStyle == 2)
		{
			for(i=0;i<34;i++)
			{
				faces[i] = TabDefInitDim[i];
			}
		}
		else if(MenuScript.SelStyle == 1)
		{
			for(i=0;i<34;i++)
			{
				faces[i] = TabDefInitFr[i];
			}
		}
		else{
			for(i=0;i<34;i++)
			{
				faces[i] = TabDefInitMj[i];
			}
		}
	
		
		// 200 random swaps among the 34 faces choose which faces get the extra pairs below.
		for(i=0;i<200;i++)
		{
			//for Random Pos test...
			a = UnityEngine.Random.Range(0,34);	
			b = UnityEngine.Random.Range(0,34);	
			w = faces[a];	
			faces[a] = faces[b];	
			faces[b] = w;	
		}
		
		b = 0;
		// Up to 136 tiles each face gets four copies. Example: amount 70 gives c = 17, so 68
		// entries, and the remainder adds two copies of faces[17], 70 in all.
		if(amount <= 136)
		{
			
			c = amount / 4;
			for(i=0;i<c;i++)
			{
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
			}
			if(amount % 4 != 0){
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
			}
		}
		else if(amount <= 204)
		{
			Debug.Log("Amount204 " + amount);
			// Above 136 all 34 faces get four copies, then d faces get one more pair. Example:
			// amount 150 gives d = 15 / 2 = 7, so 136 + 14 = 150.
			d = amount - 136 + 1;
			d = d / 2;
			for(i=0;i<34;i++)
			{
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
			}
			for(i=0;i<d;i++)
			{
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
			}
		}
		else if(amount <= 272)
		{
			Debug.Log("Amount272 " + amount);
			// Above 204 all faces get six copies plus d pairs. Example: amount 210 gives d = 7 / 2
			// = 3, so 204 + 6 = 210.
			d = amount - 204 + 1;
			d = d / 2;
			for(i=0;i<34;i++)
			{
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
			}
			for(i=0;i<d;i++)
			{
				TabDefBuf[b++] = faces[i];
				TabDefBuf[b++] = faces[i];
			}
		}
		else
		{
			// Over 272 tiles the buffer is left as it was and not reshuffled.
			return;
		}
		//put the result...
		for(i=0;i<500;i++)
		{
			//for Random Pos test...
			a = UnityEngine.Random.Range(0,amount);	
			// These 500 swaps stay within the first amount entries, the part CreateCube reads.
			b = UnityEngine.Random.Range(0,amount);	
			w = TabDefBuf[a];	
			TabDefBuf[a] = TabDefBuf[b];	
			TabDefBuf[b] = w;	
		}
	}
	
	//for CreateCube...
	public static int [] TabDefInitFr = new int[] 

		{ 
		1, 2, 3, 4,	5, 6, 7, 8, 9,
		17,18,19,20,21,22,23,24,25,
		33,34,35,36,37,38,39,40,41,
		49,50,51,52,53,54,55,56,57,
		65,66,67,68,69,70,71,72,73,
		81,82,83,84,85,86,87,88,89,
		97,98,99,100,101,102,103,104,105,
		113,114,115,116,117,118,119,120,121,
						0 
		};
	
	
	/// <summary>
	/// Appends the lines of mjdef.txt, opened relative to the working directory, into FileTabDef0
	/// until a line starting with 'z'; without such a line the whole file is read.
	/// </summary>
	void LoadData()
	{
		FileInfo fi = new FileInfo("mjdef.txt");
		StreamReader sr = fi.OpenText();
		
		// Quotes, spaces, commas, plus signs, carriage returns and tabs are stripped from both
		// ends of each line only, not from inside it.
		char[] delimiterChars = {'\"',' ', ',','+','\r','\t'};
		
		// Concatenating onto null yields the first line's text, so no empty start value is needed.
		FileTabDef0 = null;
		
		string input;

		while ((input = sr.ReadLine()) != null)
		{	
			// Lines under three characters are skipped before trimming.
			if(input.Length < 3)
			{
				continue;
			}
			
			string SList = input.Trim(delimiterChars);

			FileTabDef0 += SList;
			// The 'z' line is kept in the text because the parser needs it as its end marker.
			if(SList.Length > 0 && SList[0] == 'z')
			{
				break;
			}
		}
		sr.Close();
	}
	
	/// <summary>
	/// Parses FileTabDef0 into childCubeObjLoc and sets DefMaxX/Y/Z and the tile counts. '-' ends a
	/// row, '/' ends a layer, 'z' ends the layout, '#' and '@' place a tile, and any other
	/// character is an empty column.
	/// </summary>
	void CopyLevelBufferFile()
	{
		int i,ii,jj,kk;
		int a,d,e;
		
		int[,,] readLoc = new int[32,14,12];
		int Count;

		// Both the scratch grid and the live layout are cleared over their full size so no earlier
		// level remains.
		for(kk=0;kk<12;kk++)
		{
		for(jj=0;jj<14;jj++)
		{
		for(ii=0;ii<32;ii++)
		{
			readLoc[ii,jj,kk] = 0;
			childCubeObjLoc[ii,jj,kk] = 0;
		}
		}
		}

		// d tracks the widest row and e the tallest layer; d is measured only when '-' closes a
		// row and e only when '/' closes a layer.
		d=0;
		e=0;
        int layers = 0;
		
		// Columns and rows start at 1, leaving index 0 as an empty border.
		ii = 1;
		jj=1;
		kk = 0;
		Count = 0;
		// The text must reach 'z' within 5000 characters; reading past its end throws.
		for(i=0;i<5000;i++)
		{
			a = FileTabDef0[i];

			switch(a)
			{
				case '-' :
					jj++;
					if(d < ii-1) d = ii-1;
					ii = 1;
				break;
				case '/' :
					kk++;
					if(e < jj) e = jj;
					ii = 1;
					jj=1;
				break;
				case 'z' :
					layers = kk;
					// Setting i past the limit ends the loop after this character.
					i=9999;
				break;
				// The character code itself is stored, so later checks compare cells with '#' and
				// '@'.
				case '#' :
					
					readLoc[ii,jj,kk] = a;  
					Count++;
					ii++;
				break;			
				case '@' :
					
					readLoc[ii,jj,kk] = a;  
					Count++;
					ii++;
				break;	
				default :
				
					ii++;
				break;
			}
		}
		
		// Example: rows up to 9 columns wide give d = 9 and DefMaxX = 10, so column indices 0..9
		// with 0 as border.
		CardDefAmount = Count;
		DefMaxX = d+1;
		DefMaxY = e+1;
		DefMaxZ = layers;
		CardAmount = Count;
		
		Debug.Log("File Max " + DefMaxX + " " +DefMaxY + " " +DefMaxZ + " " +CardDefAmount);
		
		for(kk=0; kk < DefMaxZ ; kk++)
		{
			for(jj=0; jj < DefMaxY ; jj++)
			{
				for(ii=0; ii < DefMaxX ; ii++)
				{
					// Rows are mirrored so the first text row lands at the highest y index and the
					// board reads top-down as written. Example: DefMaxY = 5 maps text row 1 to jj
					// = 4 and row 4 to jj = 1.
					childCubeObjLoc[ii,jj,kk] = readLoc[ii, DefMaxY-jj, kk];
				}
			}
		}
	}



	/// <summary>
	/// Same parser as CopyLevelBufferFile, reading level rel from LevelMapTableOne for rel below 20
	/// and from LevelMapTableTwo at rel - 20 otherwise.
	/// </summary>
	void CopyLevelBufferC0(int rel)
	{
		int i,ii,jj,kk;
		int a,d,e;
		int Count;
		
		int[,,] readLoc = new int[32,14,12];
			
		for(kk=0;kk<12;kk++)
		{
		for(jj=0;jj<14;jj++)
		{
		for(ii=0;ii<32;ii++)
		{
			readLoc[ii,jj,kk] = 0;
			childCubeObjLoc[ii,jj,kk] = 0;
		}
		}
		}

		d=0;
		e=0;
		int layers = 0;
		
		ii = 1;
		jj=1;
		kk = 0;
		Count = 0;
		for(i=0;i<5000;i++)
		{
			if(rel < 20)
				a = LevelMapTableOne.TabDef[rel][i];
			else
				a = LevelMapTableTwo.TabDef[rel-20][i];
			
			switch(a)
			{
				case '-' :
					jj++;
					if(d < ii-1) d = ii-1;
					ii = 1;
				break;
				case '/' :
					kk++;
					if(e < jj) e = jj;
					ii = 1;
					jj=1;
				break;
				case 'z' :
					layers = kk;
					i=9999;
				break;
				case '#' :
					
					readLoc[ii,jj,kk] = a;  
					Count++;
					ii++;
				break;			
				case '@' :
					
					readLoc[ii,jj,kk] = a;  
					Count++;
					ii++;
				break;	
				default :
				
					ii++;
				break;
			}
		}
		
		CardDefAmount = Count;
		CardAmount = Count;
		DefMaxX = d+1;
		DefMaxY = e+1;
		DefMaxZ = layers;
		
		for(kk=0; kk < DefMaxZ ; kk++)
		{
			for(jj=0; jj < DefMaxY ; jj++)
			{
				for(ii=0; ii < DefMaxX ; ii++)
				{
					childCubeObjLoc[ii,jj,kk] = readLoc[ii, DefMaxY-jj, kk];
				}
			}
		}
	}
	
	/// <summary>
	/// Same parser over LevelTableC10 for rel below 20, else LevelTableC11 at rel - 20.
	/// </summary>
	void CopyLevelBufferC1(int rel)
	{
		int i,ii,jj,kk;
		int a,d,e;
		int Count;
		
		int[,,] readLoc = new int[32,14,12];
			
		for(kk=0;kk<12;kk++)
		{
		for(jj=0;jj<14;jj++)
		{
		for(ii=0;ii<32;ii++)
		{
			readLoc[ii,jj,kk] = 0;
			childCubeObjLoc[ii,jj,kk] = 0;
		}
		}
		}

		d=0;
		e=0;
		int layers = 0;
		
		ii = 1;
		jj=1;
		kk = 0;
		Count = 0;
		for(i=0;i<5000;i++)
		{
			if(rel < 20)
				a = LevelTableC10.TabDef[rel][i];
			else
				a = LevelTableC11.TabDef[rel-20][i];
			
			switch(a)
			{
				case '-' :
					jj++;
					if(d < ii-1) d = ii-1;
					ii = 1;
				break;
				case '/' :
					kk++;
					if(e < jj) e = jj;
					ii = 1;
					jj=1;
				break;
				case 'z' :
					layers = kk;
					i=9999;
				break;
				case '#' :
					
					readLoc[ii,jj,kk] = a;  
					Count++;
					ii++;
				break;			
				case '@' :
					
					readLoc[ii,jj,kk] = a;  
					Count++;
					ii++;
				break;	
				default :
				
					ii++;
				break;
			}
		}
		
		CardDefAmount = Count;
		CardAmount = Count;
		DefMaxX = d+1;
		DefMaxY = e+1;
		DefMaxZ = layers;
		
		for(kk=0; kk < DefMaxZ ; kk++)
		{
			for(jj=0; jj < DefMaxY ; jj++)
			{
				for(ii=0; ii < DefMaxX ; ii++)
				{
					childCubeObjLoc[ii,jj,kk] = readLoc[ii, DefMaxY-jj, kk];
				}
			}
		}
	}
	/// <summary>
	/// Same parser over LevelTableC20 for rel below 20, else LevelTableC21 at rel - 20.
	/// </summary>
	void CopyLevelBufferC2(int rel)
	{
		int i,ii,jj,kk;
		int a,d,e;
		int Count;
		
		int[,,] readLoc = new int[32,14,12];
			
		for(kk=0;kk<12;kk++)
		{
		for(jj=0;jj<14;jj++)
		{
		for(ii=0;ii<32;ii++)
		{
			readLoc[ii,jj,kk] = 0;
			childCubeObjLoc[ii,jj,kk] = 0;
		}
		}
		}

		d=0;
		e=0;
		int layers = 0;
		
		ii = 1;
		jj=1;
		kk = 0;
		Count = 0;
		for(i=0;i<5000;i++)
		{
			if(rel < 20)
				a = LevelTableC20.TabDef[rel][i];
			else
				a = LevelTableC21.TabDef[rel-20][i];
			
			switch(a)
			{
				case '-' :
					jj++;
					if(d < ii-1) d = ii-1;
					ii = 1;
				break;
				case '/' :
					kk++;
					if(e < jj) e = jj;
					ii = 1;
					jj=1;
				break;
				case 'z' :
					layers = kk;
					i=9999;
				break;
				case '#' :
					
					readLoc[ii,jj,kk] = a;  
					Count++;
					ii++;
				break;			
				case '@' :
					
					readLoc[ii,jj,kk] = a;  
					Count++;
					ii++;
				break;	
				default :
				
					ii++;
				break;
			}
		}
		
		CardDefAmount = Count;
		CardAmount = Count;
		DefMaxX = d+1;
		DefMaxY = e+1;
		DefMaxZ = layers;
		
		for(kk=0; kk < DefMaxZ ; kk++)
		{
			for(jj=0; jj < DefMaxY ; jj++)
			{
				for(ii=0; ii < DefMaxX ; ii++)
				{
					childCubeObjLoc[ii,jj,kk] = readLoc[ii, DefMaxY-jj, kk];
				}
			}
		}
	}

	



	/// <summary>
	/// Animates the score pop-ups each frame: each rises toward its target at one unit per second
	/// and is destroyed when its timer runs out.
	/// </summary>
	void MoveExpProc()
	{
		int i;
		float MoveSpeedEx;

		for(i=0;i<200;i++)
		{
			if(!ExtObjectExist[i] ) continue;

			if(ExtObjectTime[i]  > 0)
			{

				ExtObjectTime[i] -= Time.deltaTime;
				if(ExtObjectTime[i] <= 0)
				{
					ExtObjectExist[i] = false;
					Destroy(ExtObject[i]);
				}
				else
				{
					// The speed here is fixed rather than scaled by distance.
					MoveSpeedEx = 1.0f * Time.deltaTime;
					ExtObject[i].transform.position = Vector3.MoveTowards (ExtObject[i].transform.position, ExtObjectNewPos[i] , MoveSpeedEx);

					//fade out...
					if(ExtObjectTime[i] < 0.4f)
					{
						// In the last 0.4 s alpha drops by 0.03 per frame, so the fade rate
						// depends on frame rate.
						Vector4 color = ExtObject[i].GetComponent<Renderer>().material.color;
						color.w -= 0.03f;
						ExtObject[i].GetComponent<Renderer>().material.color = color;
					}
				}
			}
		}
	}

	/// <summary>
	/// Turns a count into a score bonus and spawns a rising pop-up next to pos. Counts below 3 add
	/// nothing, and the bonus grows with the count up to 200 for 12 or more. Example: count 5 adds
	/// 30 and loads Playing/inc_30.
	/// </summary>
	void AddExtScore(Vector3 pos , int count, float ret)
	{
		int i;
		Object obj = null;
		
		string str = "";

		// The first free pop-up slot is taken; the search happens before the count check.
		for(i=0;i<200;i++)
		{
			if(!ExtObjectExist[i]){
				break;
			}
		}

		if(count < 3)	return;
		
		int ss = 0;
		if(count == 3)
		{
			str = "inc_10";
			ss = 10;
		}
		else if(count == 4)
		{
			str = "inc_20";
			ss = 20;
		}
		else if(count == 5)
		{
			str = "inc_30";
			ss = 30;
		}
		else if(count == 6)
		{
			str = "inc_50";
			ss = 50;
		}
		else if(count == 7)
		{
		
			str = "inc_75";
			ss = 75;
		}
		else if(count == 8)
		{
			str = "inc_100";
			ss = 100;
		}
		else if(count == 9)
		{
			str = "inc_100";
			ss = 100;
		}
		else if(count == 10)
		{
			str = "inc_150";
			ss = 150;
		}
		else if(count == 11)
		{
			str = "inc_150";
			ss = 150;
		}
		else
		{
			str = "inc_200";
			ss = 200;
		}
		
		//AddScore
		PlayScript.CurrentScore+=ss;
		
		Debug.Log("AddExtScore = " + str );
		
		obj = Resources.Load("Playing/" + str );//incomeScore

		// The pop-up is pushed 0.2 outward from the board's centre line and 0.2 up.
		if(pos.x < 0)
		{
			pos.x -= 0.2f;
		}
		else
		{
			pos.x += 0.2f;
		}
		pos.y += 0.2f;

		//For Extention...
		quatAng.eulerAngles = new Vector3 (0f,0f,0f);

		// The prefab is loaded by the name chosen above, so each bonus step needs a matching
		// resource.
		ExtObject[i] = Instantiate (obj, pos, quatAng) as GameObject;	

		ExtObject[i].transform.localPosition = pos;

		quatAng.eulerAngles = new Vector3(0 , 0 , 0);

		
		ExtObjectExist[i] = true;
		// Lives one second while heading five units above its start.
		ExtObjectTime[i] = 1.0f;
		pos.y += 5.0f;
		ExtObjectNewPos[i] = pos;
	}

	/// <summary>
	/// Starts the removal animation for tile rei: it slides toward negative z, then shrinks and is
	/// destroyed in PreRemovedCubeProc. With all ten slots busy, the tile is destroyed at once
	/// instead.
	/// </summary>
	void StartupRemovedCube(int rei)
	{
		int i;
		Vector3 pos0,pos1;

		//Create New...
		for(i=0;i<10;i++)
		{
			// An index of 0 (never used) or -1 (finished) marks a free slot.
			if(childPreRemovedCubeIdx[i] <= 0)
			{
				break;
			}
		}
		if(i > 9)
		{
			Destroy(childCubeObj [rei]);
			return;
		}

		
		//on Startup...
		childPreRemovedCubeIdx[i] = rei;
		pos0 = childCubeObj[childPreRemovedCubeIdx[i]].transform.position;

		// Renaming drops the leading 'M', so SeledObject ignores taps on a tile that is being
		// removed.
		childCubeObj [childPreRemovedCubeIdx[i]].name = "Deaded" + rei;

		pos1 = pos0;
		// Target is 20 layer steps toward negative z.
		pos1.z = pos0.z - MasterStepZ * 20;
		childPreRemovedCubeObjNewPos[i] = pos1;
		childPreRemovedCubeObjDistance[i] = Vector3.Distance ( pos0 , pos1);

		// 0.3 to 0.4 s of sliding; with speed factor 3 the slide covers its distance in about a
		// third of a second.
		childPreRemovedCubeTime[i] = .3f + UnityEngine.Random.Range(0.0f,0.1f);
		childPreRemovedCubeStep[i] = 0;
		MoveSpeedStep = 3;
	}

	/// <summary>
	/// Alternative removal start for slot count: a 0.5 s lift of four units that goes straight to
	/// the shrink step.
	/// </summary>
	void StartupRemovedCube2(int count)
	{
		Vector3 pos0,pos1;
		
		//on Startup...
		pos0 = childCubeObj[childPreRemovedCubeIdx[count]].transform.position;
		
		pos1 = pos0;
		pos1.y = pos0.y + 4 ;
		childPreRemovedCubeObjNewPos[count] = pos1;
		childPreRemovedCubeObjDistance[count] = Vector3.Distance ( pos0 , pos1);
		
		childPreRemovedCubeTime[count] = 0.5f;
		childPreRemovedCubeStep[count] = 1;
		MoveSpeedStep = 1;
	}


	/// <summary>
	/// Advances each active removal slot: step 0 slides, step 1 shrinks and then destroys the tile
	/// and frees the slot.
	/// </summary>
	void PreRemovedCubeProc()
	{
		int i,idx;
		float MoveSpeedEx;
		Vector3 scl;
		
		for(i=0;i<10;i++)
		{
			//for child docking...
			idx = childPreRemovedCubeIdx[i];
			// Slots with an index of 0 or below are free; slots whose timer has run out wait
			// without further change.
			if(idx <=0 )
			{
				continue;
			}
			if(childPreRemovedCubeTime[i] <= 0)
			{
				continue;
			}
			
			childPreRemovedCubeTime[i] -= Time.deltaTime;
			
			if(childPreRemovedCubeStep[i] == 0)
			{
				float distance = childPreRemovedCubeObjDistance[i];
				// Speed is scaled by the full distance, so the slide takes about 1 / MoveSpeedStep
				// seconds.
				MoveSpeedEx = MoveSpeedStep * distance * Time.deltaTime;
				childCubeObj [idx].transform.position = Vector3.MoveTowards (childCubeObj [idx].transform.position, childPreRemovedCubeObjNewPos[i] , MoveSpeedEx);
				
				// When the slide time ends, the slot gets 0.2 s of shrinking.
				if(childPreRemovedCubeTime[i] <= 0){
					childPreRemovedCubeTime [i] = 0.2f;	
					childPreRemovedCubeStep [i] = 1;	
				}
			}
			else if(childPreRemovedCubeStep[i] == 1)
			{
				scl = childCubeObj[idx].transform.localScale;
				
				// Each frame removes 0.15 from every axis, and a negative scale is clamped to
				// zero.
				scl -= new Vector3(0.15f , 0.15f , 0.15f);
				if(scl.x < 0 || scl.y < 0 && scl.z < 0)
				{
					scl = new Vector3(0 , 0 , 0);
				}
				childCubeObj[idx].transform.localScale = scl; 
				
				if(childPreRemovedCubeTime[i] <= 0){
					//Remove
					Destroy(childCubeObj [childPreRemovedCubeIdx[i]]);
					// -1 frees the slot for the next removal.
					childPreRemovedCubeIdx[i] = -1;
				}
			}
		}
	}


	/// <summary>
	/// Converts column rex to a local x so that the occupied columns 1..DefMaxX-1 centre on zero.
	/// Example: DefMaxX = 9 (odd), rex = 5 gives (4 - 4 + 0.5) × 0.26 = 0.13.
	/// </summary>
	float CalcLocPointX(int rex ,int rez, int check)
	{
		float ret;
	   	rex = rex - 1;	
		
		//for Center...
		if((DefMaxX & 0x1) == 0)
		{
			// Even widths use +1 and odd widths +0.5, so both centre the columns.
			ret = (rex-(DefMaxX/2)+1) * MasterStepX;
		}else{
			ret = (rex-(DefMaxX/2)+0.5f) * MasterStepX;
		}
		

		// '@' cells (check 1) sit half a column to the left, overlapping the neighbouring cell;
		// the covering rules rely on this.
		if(check != 0)
		{
			ret = ret-(0.5f * MasterStepX);
		}


	   return ret;
	}
	

	/// <summary>
	/// Converts row rey to a local y centred on the board and lifted by ScrOffsetY. Example:
	/// DefMaxY = 9, rey = 5 gives (4 - 4.5 + 0.4) × 0.26 = -0.026.
	/// </summary>
	float CalcLocPointY(int rey)
	{
		float  yy = (rey-1); //for mask...
		
	   return ((yy-(DefMaxY/2f) + ScrOffsetY )) * MasterStepY;
	}

	
	/// <summary>
	/// Converts layer rez to z: the result equals (2 - rez) × MasterStepZ, so layer 0 is at 0.34
	/// and each higher layer is one step further toward negative z.
	/// </summary>
	float CalcLocPointZ(int rez)
	{
	   float zz;

	   rez = rez - 4; 

	   zz = rez;
		
	   return -zz * MasterStepZ  - MasterStepZ * 2;
	}


	/// <summary>
	/// Instantiates one tile per '#' or '@' cell in layer, row, column order, giving each the next
	/// face from TabDefBuf, and fills the index, type and start-position grids.
	/// </summary>
	void CreateCube(int val)
	{
		int i,j,k;
		float x,y,z;
		Vector3 pos;
		Object obj = null;

		// Clears the index grid one past the extents, so the row and column at DefMax are empty
		// for neighbour checks.
		for(k=0;k<=DefMaxZ;k++)
		{
			for(j=0;j<=DefMaxY;j++)
			{
				for(i=0;i<=DefMaxX;i++)
				{
					childCubeObjIdx[i,j,k] = -1;
				}
			}
		}


		int face;
		int kk;
		int ii = 0;
		string faceName;
		
		// Row and column 0 are skipped as the border.
		for(k=0; k < DefMaxZ ; k++)
		{

			for(j=1; j < DefMaxY ; j++)
			{

				for(i=1; i < DefMaxX ; i++)
				{

					int dup = -1;
					
					if(childCubeObjLoc[i,j,k] == '#') dup = 0;
					if(childCubeObjLoc[i,j,k] == '@') dup = 1;
					if(dup < 0) continue;

					// The variables are named crosswise: z holds the x position and x holds the z
					// position, and pos below puts them back in x, y, z order.
					z = CalcLocPointX(i,k,dup);	
					y = CalcLocPointY(j);
					x = CalcLocPointZ(k);	
   
					// Faces are taken in scan order; the buffer was already shuffled.
					face = TabDefBuf[ii];
					
					faceName = "";
					
					if(MenuScript.SelStyle == 2)
					{
	
						// The face id is found in the style's id table, and the resource name at
						// the same position is used; an id not among the first 34 leaves the name
						// empty.
						for(kk=0;kk<34;kk++)
						{
							if(TabDefInitDim[kk] == face)
							{
								faceName = TabDefNameDim[kk];
								break;
							}
						}
					}
					else if(MenuScript.SelStyle == 1)
					{
	
						for(kk=0;kk<34;kk++)
						{
							if(TabDefInitFr[kk] == face)
							{
								faceName = TabDefNameFr[kk];
								break;
							}
						}
					}
					else
					{
						for(kk=0;kk<34;kk++)
						{
							if(TabDefInitMj[kk] == face)
							{
								faceName = TabDefNameMj[kk];
								break;
							}
						}
					}
					
				
					pos = new Vector3(z, y, x);
					obj = Resources.Load (faceName);
					
					// Tiles spawn turned 180° about y.
					quatAng.eulerAngles = new Vector3 (0f,180f,0f);
					childCubeObj [ii+1] = Instantiate (obj, pos, quatAng) as GameObject;	
					
					quatAng.eulerAngles = new Vector3(0 , 0, 0);
					
					// The name encodes the cell as its last three fields; GetTouchedIndexXY reads
					// them back when the tile is tapped.
					childCubeObj [ii+1].name = "MJ:" + ii + ":" + i + ":" + j + ":" +k;
					// Setting the parent keeps the world position, which here equals the local
					// grid position.
					childCubeObj [ii+1].transform.parent = MjMastObj.transform;
					
					childCubeObjOrgPos[i,j,k] = pos;
					childCubeObjIdx[i,j,k] = ii+1;
					childCubeObjType[i,j,k] = face;

					ii++;
					// Stops after CardDefAmount tiles, matching the number of faces dealt.
					if(ii >= CardDefAmount)
					{
						return;
					}
				}
			}
		}
	}
	
	//for Open Doors Mask...
	int[] TabDefInitDim = new int[]
		{
		1, 2, 3, 4, 5, 6, 7, 8,
		17,18,19,20,21,22,23,24,
		33,34,35,36,37,38,39,40,
		49,50,51,52,53,54,55,56,
		65,66,67,68,69,70,71,72,
		81,82,83,84,85,86,87,88,
		97,98,99,100,101,102,103,104,
		113,114,115,116,117,118,119,120,
		129,130,131,132,133,134,135,136,
						0
		};

	/// <summary>
	/// Resource paths for style 2, matched by position with TabDefInitDim.
	/// </summary>
	string[] TabDefNameDim = new string[]
		{
		"DimBox/dm_01_00", "DimBox/dm_01_01", "DimBox/dm_01_02", "DimBox/dm_01_03",
		"DimBox/dm_02_00", "DimBox/dm_02_01", "DimBox/dm_02_02", "DimBox/dm_02_03",
		"DimBox/dm_03_00", "DimBox/dm_03_01", "DimBox/dm_03_02", "DimBox/dm_03_03",
		"DimBox/dm_04_00", "DimBox/dm_04_01", "DimBox/dm_04_02", "DimBox/dm_04_03",
		"DimBox/dm_05_00", "DimBox/dm_05_01", "DimBox/dm_05_02", "DimBox/dm_05_03",
		"DimBox/dm_06_00", "DimBox/dm_06_01", "DimBox/dm_06_02", "DimBox/dm_06_03",
		"DimBox/dm_07_00", "DimBox/dm_07_01", "DimBox/dm_07_02", "DimBox/dm_07_03",
		"DimBox/dm_08_00", "DimBox/dm_08_01", "DimBox/dm_08_02", "DimBox/dm_08_03",
		"DimBox/dm_09_00", "DimBox/dm_09_01", "DimBox/dm_09_02", "DimBox/dm_09_03",
		"DimBox/dm_10_00", "DimBox/dm_10_01", "DimBox/dm_10_02", "DimBox/dm_10_03",
		"DimBox/dm_11_00", "DimBox/dm_11_01", "DimBox/dm_11_02", "DimBox/dm_11_03",
		"DimBox/dm_12_00", "DimBox/dm_12_01", "DimBox/dm_12_02", "DimBox/dm_12_03",
		"DimBox/dm_13_00", "DimBox/dm_13_01", "DimBox/dm_13_02", "DimBox/dm_13_03",
		"DimBox/dm_14_00", "DimBox/dm_14_01", "DimBox/dm_14_02", "DimBox/dm_14_03",
		"DimBox/dm_15_00", "DimBox/dm_15_01", "DimBox/dm_15_02", "DimBox/dm_15_03",
		"DimBox/dm_16_00", "DimBox/dm_16_01", "DimBox/dm_16_02", "DimBox/dm_16_03",
		"DimBox/dm_17_00", "DimBox/dm_17_01", "DimBox/dm_17_02", "DimBox/dm_17_03",
		"DimBox/dm_18_00", "DimBox/dm_18_01", "DimBox/dm_18_02", "DimBox/dm_18_03",
		"DimBox/dm_19_00", "DimBox/dm_19_01", "DimBox/dm_19_02", "DimBox/dm_19_03",
		"DimBox/dm_20_00", "DimBox/dm_20_01", "DimBox/dm_20_02", "DimBox/dm_20_03",
		""
		};

	/// <summary>
	/// Selection mask and hint box prefabs for style 2.
	/// </summary>
	string BoxMaskNameDim =  "DimBox/DimBoxMask";
	string BoxHintNameDim =  "DimBox/DimBoxHint";

	//for Mj mask...
	int[] TabDefInitMj = new int[]
		{
		1, 2, 3, 4, 5, 6, 7, 8, 9,
		17,18,19,20,21,22,23,24,25,
		33,34,35,36,37,38,39,40,41,
		49,50,51,52,53,54,55,
						0
		};

	/// <summary>
	/// Resource paths for the default style, matched by position with TabDefInitMj.
	/// </summary>
	string[] TabDefNameMj = new string[]
		{
		"MjBox/Mjbox_w1", "MjBox/Mjbox_w2", "MjBox/Mjbox_w3", "MjBox/Mjbox_w4", "MjBox/Mjbox_w5", "MjBox/Mjbox_w6", "MjBox/Mjbox_w7", "MjBox/Mjbox_w8", "MjBox/Mjbox_w9",
		"MjBox/Mjbox_c1", "MjBox/Mjbox_c2", "MjBox/Mjbox_c3", "MjBox/Mjbox_c4", "MjBox/Mjbox_c5", "MjBox/Mjbox_c6", "MjBox/Mjbox_c7", "MjBox/Mjbox_c8", "MjBox/Mjbox_c9",
		"MjBox/Mjbox_t1", "MjBox/Mjbox_t2", "MjBox/Mjbox_t3", "MjBox/Mjbox_t4", "MjBox/Mjbox_t5", "MjBox/Mjbox_t6", "MjBox/Mjbox_t7", "MjBox/Mjbox_t8", "MjBox/Mjbox_t9",
		"MjBox/Mjbox_ee", "MjBox/Mjbox_ss", "MjBox/Mjbox_ww", "MjBox/Mjbox_nn", "MjBox/Mjbox_cc", "MjBox/Mjbox_ff", "MjBox/Mjbox_bb"
		};

	/// <summary>
	/// Selection mask and hint box prefabs for the default style.
	/// </summary>
	string BoxMaskNameMj =  "MjBox/MjboxMask";
	string BoxHintNameMj =  "MjBox/MjboxHint";
	
	/// <summary>
	/// Creates the two selection masks for the current style, hidden and parented to the board;
	/// ShowMaskCube0/1 move and reveal them.
	/// </summary>
	void CreateMaskCube()
	{
		float x,y,z;
		Vector3 pos;
		
		Object obj = null;
		
		// Placed at the grid origin; the real position is set when a mask is shown.
		z = CalcLocPointX(0,0,0);	
		y = CalcLocPointY(0);
		
		x = CalcLocPointZ(0);	
		
		pos = new Vector3(z, y, x);
		
		if(MenuScript.SelStyle == 2)
		{

		obj = Resources.Load (BoxMaskNameDim);
		}
		else if(MenuScript.SelStyle == 1)
		{
		obj = Resources.Load (BoxMaskNameFr);
		}
		else
		{
			obj = Resources.Load (BoxMaskNameMj);
		}
		// The first mask is turned 180° like the tiles, the second is not.
		quatAng.eulerAngles = new Vector3 (0f,180f,0f);
		childCubeMask0 = Instantiate (obj, pos, quatAng) as GameObject;	
		
		quatAng.eulerAngles = new Vector3(0 , 0, 0);
		childCubeMask0.name = "MJMask0";
		childCubeMask0.SetActive(false);
		childCubeMask0.transform.parent = MjMastObj.transform;
		

		z = CalcLocPointX(0,0,0);	
		y = CalcLocPointY(0);
		
		x = CalcLocPointZ(0);	
		
		pos = new Vector3(z, y, x);
		quatAng.eulerAngles = new Vector3 (0f,0f,0f);
		
		childCubeMask1 = Instantiate (obj, pos, quatAng) as GameObject;	
		
		quatAng.eulerAngles = new Vector3(0 , 0, 0);
		childCubeMask1.name = "MJMask1";
		childCubeMask1.SetActive(false);
		childCubeMask1.transform.parent = MjMastObj.transform;
	}


	/// <summary>
	/// Moves the first mask onto the selected tile and shows it.
	/// </summary>
	void ShowMaskCube0(Vector3 pos)
	{	
		childCubeMask0.transform.position = pos;
		childCubeMask0.SetActive(true);
	}
	void ShowMaskCube1(Vector3 pos)
	{	
		childCubeMask1.transform.position = pos;
		childCubeMask1.SetActive(true);
	}
	/// <summary>
	/// The argument is not read; the null check covers calls made before CreateMaskCube.
	/// </summary>
	void HideMaskCube0(int rei)
	{
		if(childCubeMask0 != null)
		{
			childCubeMask0.SetActive(false);
		}
	}
	void HideMaskCube1(int rei)
	{
		if(childCubeMask1 != null)
		{
			childCubeMask1.SetActive(false);
		}
	}
	
	/// <summary>
	/// Spawns a selection sparkle half a layer step above pos, replacing the previous one.
	/// </summary>
	void CreateExp(Vector3 pos)
	{
		Object obj;
		
		string str = "Playing/Particle/glitter_small21";
		
			pos.y += MasterStepZ*0.5f;
	
		if(SeledExp != null){
			Destroy(SeledExp);
		}
		obj = Resources.Load(str);
		SeledExp = Instantiate (obj, pos, quatAng) as GameObject;	
	}
	void CreateExp1(Vector3 pos)
	{
		Object obj;
		
		string str = "Playing/Particle/glitter_small21";
		
			pos.y += MasterStepZ*0.5f;
	
		if(SeledExp1 != null){
			Destroy(SeledExp1);
		}
		obj = Resources.Load(str);
		SeledExp1 = Instantiate (obj, pos, quatAng) as GameObject;	
	}
	
	
	/// <summary>
	/// Spawns the end-of-level sparkle at a fixed position.
	/// </summary>
	void CreateExpFinal(string str)
	{
		Object obj;
		
			Vector3 pos = new Vector3(0.0f, -0.5f, -0.2f);
		obj = Resources.Load("Playing/Particle/glitter_21");
		SeledExpFinal = Instantiate (obj, pos, quatAng) as GameObject;	
	}

	/// <summary>
	/// Spawns one hint sparkle at each of two positions, replacing earlier ones.
	/// </summary>
	void CreateHint(Vector3 pos0 , Vector3 pos1)
	{
		Object obj;
		
		string str = "Playing/Particle/glitter_small21_hint";
		
		obj = Resources.Load(str);
	
		pos0.y += MasterStepZ*0.5f;
		pos1.y += MasterStepZ*0.5f;
	
		if(HintExpObj != null){
			Destroy(HintExpObj);
		}
		if(HintExpObj1 != null){
			Destroy(HintExpObj1);
		}
		HintExpObj = Instantiate (obj, pos0, quatAng) as GameObject;	
		HintExpObj1 = Instantiate (obj, pos1, quatAng) as GameObject;	
		
	}
	
	/// <summary>
	/// Hides the hint sparkles without destroying them; CreateHint destroys them on its next call.
	/// </summary>
	void HideHint()
	{
		if(HintExpObj != null){
			HintExpObj.SetActive(false);
		}
		if(HintExpObj1 != null){
			HintExpObj1.SetActive(false);
		}
	}

	/// <summary>
	/// Redeals the tiles now on the board among the same occupied cells: objects and their face ids
	/// are permuted together, and each cell's move target and distance are recorded for MoveRandom.
	/// </summary>
	void RandomStartup()
	{
			int[] tabMemIdx = new int[500];
		int[] tabType = new int[500];
			
			int i;
			int idx;
			int data;
		int effeCount = 0;
		
		int ii,jj,kk;
		
		// Collects occupied cells in layer, row, column order.
		for(kk=0 ; kk < DefMaxZ; kk++)
		{
			for(jj=0 ; jj < DefMaxY; jj++)
			{
				for(ii=0 ; ii < DefMaxX; ii++)
				{
		
					idx = childCubeObjIdx[ii,jj,kk];
					if(idx <= 0)continue;
			
					tabMemIdx[effeCount] = childCubeObjIdx[ii,jj,kk];
					tabType[effeCount] = childCubeObjType[ii,jj,kk];
					effeCount++;
				}
			}
		}
		
		///Shuffle...
		for(i=0;i<300;i++)
		{
			//for Random Pos test...
			int aa = UnityEngine.Random.Range(0,effeCount);	
			int bb = UnityEngine.Random.Range(0,effeCount);	
			
			// Index and type are swapped in lockstep so each object keeps its own face.
			data = tabMemIdx[aa];	
			tabMemIdx[aa] = tabMemIdx[bb];	
			tabMemIdx[bb] = data;	
			
			data = tabType[aa];	
			tabType[aa] = tabType[bb];	
			tabType[bb] = data;	
		}
		
		//put the result...
		effeCount = 0;
		// Writes back in the same scan order, so the set of occupied cells stays the same.
		for(kk=0 ; kk < DefMaxZ; kk++)
		{
			for(jj=0 ; jj < DefMaxY; jj++)
			{
				for(ii=0 ; ii < DefMaxX; ii++)
				{
		
					idx = childCubeObjIdx[ii,jj,kk];
					if(idx <= 0)continue;
			
					childCubeObjIdx[ii,jj,kk] = tabMemIdx[effeCount];
					childCubeObjType[ii,jj,kk] = tabType[effeCount];	
					effeCount++;
				}
			}
		}
		
		
		//slide and rot...
		int temp;
		float x,y,z;
		for(kk=0 ; kk < DefMaxZ; kk++)
		{
			for(jj=0 ; jj < DefMaxY; jj++)
			{
				for(ii=0 ; ii < DefMaxX; ii++)
				{
					//call auto ramdom proc...
			
					temp = childCubeObjIdx[ii,jj,kk];
					if(temp <= 0)continue;
			
					// The '@' half-column offset belongs to the cell, not the tile.
					int dup = 0;
					if(childCubeObjLoc[ii,jj,kk] == '@') dup = 1;
					
					z = CalcLocPointX(ii,kk,dup);
					y = CalcLocPointY(jj);
					x = CalcLocPointZ(kk);
					Vector3 pos = new Vector3(z , y , x);
					// Targets are local grid positions plus the board's world position.
					pos = pos+MjMastObj.transform.position;
					
					// The start is where the tile stands now, since it has not moved yet.
					childCubeObjOrgPos[ii,jj,kk] = childCubeObj[temp].transform.position;
					childCubeObjDistance[ii,jj,kk] = Vector3.Distance ( childCubeObjOrgPos[ii,jj,kk], pos);
					
					// Renaming at once makes taps resolve to the tile's new cell.
					childCubeObj [temp].name = "MJ:" + temp + ":" + ii + ":" + jj + ":" + kk;
				}
			}
		}
		// A normal reshuffle moves for 1.5 s at a rate that covers the distance in about 0.36 s.
		MoveSpeed = 2.75f;
		MoveTime = 1.5f;
		
		
		//for Random Pos test...
		if(RandomRunedFlag == false)
		{
			// The first deal ends after 0.01 s, so MoveRandom snaps tiles into place almost at
			// once.
			MoveSpeed = 2.25f;
			MoveTime = 0.01f;
			RandomRunedFlag = true;
		}
	}
	
	/// <summary>
	/// While MoveTime lasts, moves every tile toward its cell position and snaps it there when time
	/// runs out, renaming tiles whose position is settled.
	/// </summary>
	void MoveRandom()
	{
			float posX,posY,posZ;
			int cx,cy,cz;
			int temp = 0;
			float distance,MoveSpeedEx;
			Vector3 pos;
			
			// Nothing happens between moves.
			if(MoveTime <= 0) return;
			bool OkFlag = false;
			
			RandomRunedFlag = true;
			
			MoveTime -= Time.deltaTime;
			for(cz=0 ; cz < DefMaxZ; cz++)
			{	
				for(cy=0 ; cy < DefMaxY; cy++)
				{
					for(cx=0 ; cx < DefMaxX; cx++)
					{
						//call auto ramdom proc...
						temp = childCubeObjIdx[cx,cy,cz];
						if(temp <= 0)continue;
						
						int dup = 0;
						if(childCubeObjLoc[cx,cy,cz]== '@') dup = 1;
						
						posX = CalcLocPointX(cx , cz , dup);
						posY = CalcLocPointY(cy);
						posZ = CalcLocPointZ(cz);
						pos = new Vector3(posX , posY , posZ);
						pos = pos+MjMastObj.transform.position;
																	
						// Exact equality holds for tiles that did not move or that have already
						// reached their target.
						if(childCubeObj [temp].transform.position == pos)
						{
							childCubeObjOrgPos [cx,cy,cz] = pos;
							childCubeObj [temp].name = "MJ:" + temp + ":" + cx + ":" + cy + ":" + cz;
								
							OkFlag = true;
					
						}else
						{
							distance = childCubeObjDistance[cx,cy,cz];
							// Speed is scaled by the tile's own distance, so all tiles finish
							// together.
							MoveSpeedEx = MoveSpeed * distance * Time.deltaTime;
							childCubeObj [temp].transform.position = Vector3.MoveTowards (childCubeObj [temp].transform.position, pos , MoveSpeedEx);
							
							//for last time...
							if(MoveTime <= 0)
							{
								// When time runs out, each tile is snapped to its target.
								childCubeObj [temp].transform.position = pos;
								childCubeObjOrgPos [cx,cy,cz] = pos;
								childCubeObj [temp].name = "MJ:" + temp + ":" + cx + ":" + cy + ":" + cz;
							
								OkFlag = true;
							}
						}
					}
				}
				
				//Check all done...
			  	if(CheckAllEnPairFlag == true && OkFlag == true)
	{
						// Runs at most once per move, as soon as OkFlag is set within the layer
						// loop; if no pair exists, a reshuffle follows in 0.2 s.
						int Count = CheckAllEnPair();
						
						if(Count == 0)
						{
							RepTime = 0.2f;
						}
						CheckAllEnPairFlag = false;
					}
				
			}
	}

	/// <summary>
	/// When a single free tile remains, moves it to the first open bottom-layer cell among 16
	/// offsets around its column and row. Returns 1 when a cell was found and 0 otherwise.
	/// </summary>
	int CalcZAmount()
	{
		int ret = 0;
		
		int temp;

		int i,k;
		float x,y,z;
		Vector3 pos;

		int Xdz;
		int Ydz;
		
		// Offsets are tried in order, the nearer ones first; the first empty in-board cell on
		// layer 0 is used.
		int[,] SetArea = new int[16,2]{
			{ 1,1}, {-1,1}, {-1,2}, {-1,-2}, 
			{ 2,2}, {-2,2}, {-2,2}, {-2,-2}, 
			{ 3,1}, {-3,1}, {-3,1}, { 3,1}, 
			{ 3,2}, {-3,2}, {-3,-2}, { 3,-2} };
		
		for(k=0;k<DefMaxZ;k++)
		{
			// Only the layer of the free tile, and only when that cell is occupied, is handled.
			if(k != SelectOneOnlyZ || childCubeObjIdx[SelectOneOnlyX,SelectOneOnlyY,k] <= 0) continue;
			
			for(i=0;i<16;i++)
			{
				Xdz = SetArea[i,0];
				Ydz = SetArea[i,1];
				
				Xdz += SelectOneOnlyX;
				Ydz += SelectOneOnlyY;
				// Targets must lie inside columns and rows 1..DefMax-1.
				if(Xdz >= DefMaxX || Ydz >= DefMaxY) continue;
				if(Xdz < 1 || Ydz < 1) continue;
				
				if(childCubeObjIdx[Xdz,Ydz,0] > 0) continue;
				
				// The tile's index and type move to the new cell and its old cell is emptied;
				// MoveRandom then carries the object there.
				childCubeObjIdx[Xdz,Ydz,0] = childCubeObjIdx[SelectOneOnlyX,SelectOneOnlyY,k];
				childCubeObjType[Xdz,Ydz,0] = childCubeObjType[SelectOneOnlyX,SelectOneOnlyY,k];
				childCubeObjIdx[SelectOneOnlyX,SelectOneOnlyY,k] = -1;
			
				x = CalcLocPointX(Xdz,0,0);	
				y = CalcLocPointY(Ydz);
				z = CalcLocPointZ(0);	
				pos = new Vector3(x, y, z);

	
				temp = childCubeObjIdx[Xdz,Ydz,0];
				// The distance is measured from where the tile stands, so MoveRandom's speed
				// scaling applies.
				childCubeObjOrgPos [Xdz,Ydz,0] = childCubeObj[temp].transform.position;
				childCubeObjDistance[Xdz,Ydz,0] = Vector3.Distance ( childCubeObjOrgPos[Xdz,Ydz,0], pos);
				ret++;
				// One move is enough.
				break;
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Puts hint boxes on the two tiles of the last pair found by CheckAllEnPair, clears the
	/// current selection, and locks input briefly.
	/// </summary>
	void SetHint(int rei)
	{
	// Ignored while busy, when no pair is known, or when the board is empty.
	if(BusyTime > 0) return;

	if(enPairHitX1 < 0) return;

	if(CardAmount == 0) return;

	
		Vector3 pos;
		Object obj;
		
		float x,y,z;
		//Show Cube Mask...
		if(childCubeHint0 != null)
		{
			Destroy(childCubeHint0);
		}
		int dup = 0;
		// Each box is placed with the same cell-to-position rules as the tiles, including the '@'
		// offset.
		if(childCubeObjLoc[enPairHitX1 , enPairHitY1 , enPairHitZ1 ] == '@') dup = 1;
		x = CalcLocPointX(enPairHitX1 , enPairHitZ1 , dup);
		y = CalcLocPointY(enPairHitY1);
		z = CalcLocPointZ(enPairHitZ1);
		pos = new Vector3(x , y , z);
		pos = pos+MjMastObj.transform.position;
		
		if(MenuScript.SelStyle == 2)
		{
			obj = Resources.Load (BoxHintNameDim);
		}
		else if(MenuScript.SelStyle == 1)
		{
			obj = Resources.Load (BoxHintNameFr);
		}
		else{
			obj = Resources.Load (BoxHintNameMj); 
		}
		quatAng.eulerAngles = new Vector3 (0f,180f,0f);
		childCubeHint0 = Instantiate (obj, pos, quatAng) as GameObject;	
		quatAng.eulerAngles = new Vector3(0 , 0, 0); 
		
		childCubeHint0.transform.parent = MjMastObj.transform;
		

		if(childCubeHint1 != null)
		{
			Destroy(childCubeHint1);
		}
		dup = 0;
		if(childCubeObjLoc[enPairHitX2 , enPairHitY2 , enPairHitZ2 ] == '@') dup = 1;
		x = CalcLocPointX(enPairHitX2 , enPairHitZ2 , dup);
		y = CalcLocPointY(enPairHitY2);
		z = CalcLocPointZ(enPairHitZ2);
		pos = new Vector3(x , y , z);
		pos = pos+MjMastObj.transform.position;

		quatAng.eulerAngles = new Vector3 (0f,180f,0f);
		childCubeHint1 = Instantiate (obj, pos, quatAng) as GameObject;	
		quatAng.eulerAngles = new Vector3(0 , 0, 0); 
		
		childCubeHint1.transform.parent = MjMastObj.transform;


		
	
	//Reset...
	HideMaskCube0(0);
	HideMaskCube1(0);
	
	// Update removes the boxes after the 10.5 s set below.
	SeledCount = 0;
	
	//Show time set...
	ShowHintTime = 10.5f;
	BusyTime = 0.35f;
	}
	
	/// <summary>
	/// Asks Update to reshuffle in 0.5 s and clears the selection and hint boxes; input stays
	/// locked for 1.2 s.
	/// </summary>
	void SetReshuffle(int rei)
	{
	if(BusyTime > 0) return;
        //For reshuffle...
        
	if(CardAmount == 0) return;

	
	
	RepTime = 0.5f;
	BusyTime = 1.2f;
        
	//Reset...
	HideMaskCube0(0);
	HideMaskCube1(0);
	
	SeledCount = 0;
	
	if(childCubeHint0 != null)
	{
		Destroy(childCubeHint0);
	}
	if(childCubeHint1 != null)
	{
		Destroy(childCubeHint1);
	}
	}
	


	/// <summary>
	/// Marks every free tile in EnChk and returns how many there are. The last free tile is kept in
	/// SelectOneOnly for CalcZAmount.
	/// </summary>
	int MaskCanbeSelect()
	{
		int ret = 0;
		
		int i,j,k;

		//Reset EnChck..
		for(k=0;k<DefMaxZ;k++)
		{
			for(j=0;j<DefMaxY;j++)
			{
				for(i=0;i<DefMaxX;i++)
				{
					// Clearing TempB here is what lets CheckAllEnPair count again, so that count
					// needs a MaskCanbeSelect call before it.
					childCubeObjEnChk[i,j,k] = 0;
					childCubeObjTempB[i,j,k] = 0;
				}
			}
		}
	
		for(k=0;k<DefMaxZ;k++)
		{
			for(j=1;j<DefMaxY;j++)
			{
				for(i=1;i<DefMaxX;i++)
				{
					if(childCubeObjIdx[i,j,k] <= 0)
					{
						continue;
					}
					// The last argument is not read by the check.
					bool onCheck = CheckOneCanbeSelect(i,j,k,0);
					if(onCheck == true)
					{
						childCubeObjEnChk[i,j,k] = 1;		//For EnChk...
						SelectOneOnlyX = i;
						SelectOneOnlyY = j;
						SelectOneOnlyZ = k;
						ret ++;
					}
				}
			}
		}
		
		return ret;
	}

	/// <summary>
	/// Looks for a matching free tile directly right, then left, of a cell on the same layer, and
	/// records it as the hint pair.
	/// </summary>
	bool CheckNeiCanbeSelect1(int rex,int rey,int rez)
	{
		bool result;
		
		result = CheckSelTwo(rex+1,rey,rez,0);
		if(result == true && childCubeObjType[rex+1,rey,rez] == childCubeObjType[rex,rey,rez])
		{
			enPairHitX1 = rex;
			enPairHitY1 = rey;
			enPairHitZ1 = rez;
			enPairHitX2 = rex+1;
			enPairHitY2 = rey;
			enPairHitZ2 = rez;
			return true;
		}
		result = CheckSelTwo(rex-1,rey,rez,0);
		if(result == true && childCubeObjType[rex-1,rey,rez] == childCubeObjType[rex,rey,rez])
		{
			enPairHitX1 = rex;
			enPairHitY1 = rey;
			enPairHitZ1 = rez;
			enPairHitX2 = rex-1;
			enPairHitY2 = rey;
			enPairHitZ2 = rez;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Covering test of CheckOneCanbeSelect without its side rule: a '@' tile is covered by any
	/// tile directly above it or by a plain tile above and to its left; a plain tile by any tile
	/// directly above it or by a '@' tile above and to its right.
	/// </summary>
	bool CheckSelTwo(int selx,int sely,int selz,int selc)
	{
		int upZ = selz+1;
			if(childCubeObjLoc[selx,sely,selz] == '@')
			{
				if(childCubeObjLoc[selx,sely,upZ] == '@' && childCubeObjIdx[selx,sely,upZ] > 0) 
				{
					return false;
				}
				if(childCubeObjLoc[selx,sely,upZ] != '@' && childCubeObjIdx[selx,sely,upZ] > 0) 
				{
					return false;
				}
				if(selx > 0 && childCubeObjLoc[selx-1,sely,upZ] != '@' && childCubeObjIdx[selx-1,sely,upZ] > 0) 
				{
					return false;
				}
				
			}else
			{		
				//normal normal...
				if(childCubeObjLoc[selx,sely,upZ] != '@' && childCubeObjIdx[selx,sely,upZ] > 0) 
				{
					return false;
				}
				if(childCubeObjLoc[selx,sely,upZ] == '@' && childCubeObjIdx[selx,sely,upZ] > 0) 
				{
					return false;
				}
				if(childCubeObjLoc[selx+1,sely,upZ] == '@' && childCubeObjIdx[selx+1,sely,upZ] > 0) 
				{
					return false;
				}
			}
		

			return true;
	}

	/// <summary>
	/// Decides whether a tile can be picked: it must not be covered from the layer above, and at
	/// least one of its left or right neighbours on its own layer must be empty.
	/// </summary>
	bool CheckOneCanbeSelect(int selx,int sely,int selz,int selc)
	{
		int upZ = selz+1;
			// Tiles marked '@' sit half a step left, so the tile above-left can cover them;
			// plain tiles are instead covered from above-right by a half-offset tile.
			if(childCubeObjLoc[selx,sely,selz] == '@')
			{
				if(childCubeObjLoc[selx,sely,upZ] == '@' && childCubeObjIdx[selx,sely,upZ] > 0) 
				{
					return false;
				}
				if(childCubeObjLoc[selx,sely,upZ] != '@' && childCubeObjIdx[selx,sely,upZ] > 0) 
				{
					return false;
				}
				if(childCubeObjLoc[selx-1,sely,upZ] != '@' && childCubeObjIdx[selx-1,sely,upZ] > 0) 
				{
					return false;
				}
				
			}else
			{		
				//normal normal...
				if(childCubeObjLoc[selx,sely,upZ] != '@' && childCubeObjIdx[selx,sely,upZ] > 0) 
				{
					return false;
				}
				if(childCubeObjLoc[selx,sely,upZ] == '@' && childCubeObjIdx[selx,sely,upZ] > 0) 
				{
					return false;
				}
				if(childCubeObjLoc[selx+1,sely,upZ] == '@' && childCubeObjIdx[selx+1,sely,upZ] > 0) 
				{
					return false;
				}
			}

			// Example: with tiles at columns 3, 4 and 5 on one layer, column 4 is blocked, while
			// column 3 is free if column 2 is empty.
			if(childCubeObjIdx[selx+1,sely,selz] > 0 && childCubeObjIdx[selx-1,sely,selz] > 0)
			{
			return false;
			}


			return true;
	}

		
	/// <summary>
	/// Searches for another free, not-yet-paired tile with the same face as the given cell; on
	/// success it marks both in TempB, records them as the hint pair, and returns true.
	/// </summary>
	bool CheckGroupEnPair(int selx,int sely,int selz)
	{
		{
		int i,j,k;
		for(k=0;k <DefMaxZ;k++)
		{
			for(j=1;j <DefMaxY;j++)
			{
				for(i=1;i <DefMaxX;i++)
				{
					if(i == selx && j == sely && k == selz) continue;
					// Tiles already used by an earlier pair are skipped, so each tile counts at
					// most once.
					if(childCubeObjTempB[i,j,k] == 1) continue;
					if(childCubeObjEnChk[i,j,k] == 0) continue;
					if(childCubeObjIdx[i,j,k] <= 0)
					{
						continue;
					}
					if(childCubeObjType[i,j,k] == childCubeObjType[selx,sely,selz])
					{
						childCubeObjTempB[i,j,k] = 1;
						childCubeObjTempB[selx,sely,selz] = 1;
						enPairHitX1 = i;
						enPairHitY1 = j;
						enPairHitZ1 = k;
						enPairHitX2 = selx;
						enPairHitY2 = sely;
						enPairHitZ2 = selz;
						return true;
					}
				}
			}
		}
		}
		return false;
	}

	/// <summary>
	/// Counts disjoint matching pairs among the free tiles by greedy scanning. Example: four free
	/// tiles of one face count 2 pairs, three count 1.
	/// </summary>
	int CheckAllEnPair()
	{
		int ret = 0;

		int i,j,k;
		bool onCheck;
	
		int Count = 0;
		// Cleared so that SetHint finds no pair when none exists; otherwise the fields hold the
		// last pair found in scan order.
		enPairHitX1 = -1;
		enPairHitY1 = -1;
		enPairHitZ1 = -1;
		enPairHitX2 = -1;
		enPairHitY2 = -1;
		enPairHitZ2 = -1;
	
		for(k=0;k <DefMaxZ;k++)
		{
			for(j=1;j <DefMaxY;j++)
			{
				for(i=1;i <DefMaxX;i++)
				{
					if(childCubeObjIdx[i,j,k] <= 0) continue;
					if(childCubeObjEnChk[i,j,k] == 0) continue;
					// A tile already paired as a partner is not used to start another pair.
					if(childCubeObjTempB[i,j,k] == 1) continue;
			
					Count++;
					onCheck = CheckGroupEnPair(i,j,k);
					if(onCheck == true)
					{
						ret++;
					}
				}
			}
		}
		// The result is published for other scripts.
		enPairAmount = ret;
		return ret; 
	}
	

	/// <summary>
	/// Handles a tap on the object named str. A first free tile becomes the selection; a second
	/// free tile of the same face removes both, scores their cell distance, and either ends the
	/// level or schedules a recount of free tiles. A different face replaces the selection.
	/// </summary>
	void SeledObject(string str)
	{
		//for control dob...
		int RetCh;
		int idx;
		bool result;
		
		// The lookup runs before the busy check, so the named object must exist.
		GameObject GO = GameObject.Find(str);
		Vector3 pos = GO.transform.position;
		

		//no action when animation time...
		if(BusyTime > 0) return;
		//for MyTama...
		if(str[0] != 'M') return;
		
		// Tiles being removed are renamed without a leading 'M' and are ignored by the check
		// above; the name gives the tapped cell.
		GetTouchedIndexXY(str);

		// Tiles that are covered or hemmed in on both sides cannot be picked.
		result = CheckOneCanbeSelect(TouchLocXR,TouchLocYR,TouchLocZR, SeledCount);
		if(result == false) return;
		
		HideHint();

		//Chack Busy..
		if(ShowHintTime > 0.3f) 
		{
			// A tap shortens any running hint to 0.3 s.
			ShowHintTime = 0.3f; 
		}
		
		bool selectFirst = false;
		
		if(SeledCount == 1)
		{
			// Tapping the same tile again keeps the selection.
			if(SeledName0 == str)
			{
				return;
			}
			
			TouchLocX1 = TouchLocXR;
			TouchLocY1 = TouchLocYR;
			TouchLocZ1 = TouchLocZR;

			// A different face starts a new selection with the tapped tile.
			if(childCubeObjType[TouchLocX0,TouchLocY0,TouchLocZ0] != childCubeObjType[TouchLocX1,TouchLocY1,TouchLocZ1])
			{
				selectFirst = true;
			}
			else
			{
				
				SeledPos1 = pos;
				SeledName1 = str;
				SeledCount += 1;
				
				//make preremoved...
				CardAmount -= 2;
				// Both tiles start their removal animation before their cells are emptied, since
				// the index is read first.
				idx = childCubeObjIdx [TouchLocX0,TouchLocY0,TouchLocZ0];
				StartupRemovedCube(idx);
				idx = childCubeObjIdx [TouchLocX1,TouchLocY1,TouchLocZ1];
				StartupRemovedCube(idx);
				
				//Remove...
				childCubeObjIdx [TouchLocX0,TouchLocY0,TouchLocZ0] = -1;
				
				// Emptying index and type makes the cells free for the covering and pair checks.
				childCubeObjIdx [TouchLocX1,TouchLocY1,TouchLocZ1] = -1;
				
				childCubeObjType [TouchLocX0,TouchLocY0,TouchLocZ0] = -1;
				childCubeObjType [TouchLocX1,TouchLocY1,TouchLocZ1] = -1;
				
				//Hide...
				HideMaskCube0(0);
				HideMaskCube1(0);
	
				//Calesc Score
				RetCh = Mathf.Abs(TouchLocX0-TouchLocX1);
				// The score adds the column, row and layer distance between the two cells.
				// Example: (3,4,0) and (7,2,1) add 4 + 2 + 1 = 7.
				RetCh += Mathf.Abs(TouchLocY0-TouchLocY1);
				RetCh += Mathf.Abs(TouchLocZ0-TouchLocZ1);
				
				PlayScript.CurrentScore += RetCh;

				// With no tiles left, the final flag is raised 0.5 s later in Update, and input
				// stays locked for 2 s.
				if(CardAmount == 0)
				{
					enPairAmount = 0;
					SeledCount = 0;	//for BusyTime...
					BusyTime = 2.00f;
					FinalDelayTime = 0.5f;
					return;
				}
				
				//Mask selectable check..
				MaskCanbeSelectTime = 0.01f;
				
				// The free-tile recount runs in Update on the next frame through
				// MaskCanbeSelectTime.
				SeledCount = 0;
				return;
			}
		}

		// With nothing selected, the tapped tile becomes the first choice.
		if(SeledCount == 0 )selectFirst= true;
	
		if(selectFirst == true)
		{
				//First One Seleced Object...
				
				TouchLocX0 = TouchLocXR;
				TouchLocY0 = TouchLocYR;
				TouchLocZ0 = TouchLocZR;
					
				SeledName0 = str;
				SeledPos0 = pos;
				SeledCount = 1;
				
				// The first mask marks the choice; the second is hidden.
				ShowMaskCube0(pos);
				HideMaskCube1(0);

		}	
	}
	

	


	
/// <summary>
/// Reads the cell from a tile name of the form MJ:index:x:y:z into TouchLocXR/YR/ZR; the first two
/// fields are skipped and each cell field may have one or two digits.
/// </summary>
void GetTouchedIndexXY(string str)
{
	
	string SS;
	
	//<<<<<<<<<<<<<<<<for Card index >>>>>>>>>>>>>>>...
	//For GameOb Name to Mannge Data Index...
	int indx1 = str.IndexOf(':',0);
	// Positions of the second, third and fourth colons mark where x, y and z begin.
	int indx2 = str.IndexOf(':',indx1+1);
	int indx3 = str.IndexOf(':',indx2+1);
	int indx4 = str.IndexOf(':',indx3+1);
	

	// Example: "MJ:12:7:10:2" gives x = 7 because the character after 7 is ':', then y = 10 and z
	// = 2.
	SS = str.Substring(indx2+1);
	// Subtracting '0' turns an ASCII digit into its value, e.g. "13:" gives 1*10+3 = 13.
	int num1 = SS[0] - '0';
	if(SS[1] >= '0' && SS[1] <= '9'){
		num1 = num1 * 10 + (SS[1] - '0');
	}

	SS = str.Substring(indx3+1);
	int num2 = SS[0] - '0';
	if(SS[1] >= '0' && SS[1] <= '9'){
		num2 = num2 * 10 + (SS[1] - '0');
	}

	
	SS = str.Substring(indx4+1);	 
	int num3 = SS[0] - '0';
	// z ends the name, so its second character may not exist and the length is checked first.
	if(SS.Length > 1 && (SS[1] >= '0' && SS[1] <= '9')){
		num3 = num3 * 10 + (SS[1] - '0');
	}

	
	//Retun...
	TouchLocXR = num1; 
	TouchLocYR = num2;
	TouchLocZR = num3;
}

}
