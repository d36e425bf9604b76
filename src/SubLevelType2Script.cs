using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level-select preview (Level/SubLevelType2Dialog): its camera shows one tile per cell of the
/// chosen level, laid out as MakeCube lays the level.
/// </summary>
public class SubLevelType2Script : MonoBehaviour {
	private List<GameObject> CellObject = new List<GameObject>();

	// The part of the screen that the preview's camera draws on.
	void SetCamPos(Rect rect) {
		transform.Find("Camera").GetComponent<Camera>().rect = rect;
	}

	void CreateLevelCell(int rel) {
		string[][] tables = {
			LevelMapTableOne.TabDef, LevelMapTableTwo.TabDef,
			LevelTableC10.TabDef, LevelTableC11.TabDef,
			LevelTableC20.TabDef, LevelTableC21.TabDef
		};
		string def = tables[MenuScript.SelPage * 2 + rel / 20][rel % 20];
		List<Vector3> cells = new List<Vector3>();
		Vector3 sum = Vector3.zero;
		int x = 0, y = 0, z = 0;
		// '-' ends a row, '/' a layer, 'z' the level; '@' sits half a column to the left.
		foreach(char c in def) {
			if(c == 'z') break;
			if(c == '-') { x = 0; y++; continue; }
			if(c == '/') { x = 0; y = 0; z++; continue; }
			x++;
			if(c != '#' && c != '@') continue;
			Vector3 pos = new Vector3(x * 0.26f - (c == '@' ? 0.13f : 0f), -y * 0.36f, -z * 0.17f);
			cells.Add(pos);
			sum += pos;
		}
		Vector3 center = sum / cells.Count;
		foreach(Vector3 pos in cells) {
			Object obj = Resources.Load("MjBox/" + MenuAniProc.TabDefName[Random.Range(0, 34)]);
			CellObject.Add(Instantiate(obj, transform.position + pos - center, Quaternion.identity) as GameObject);
		}
	}

	void RemoveCube(int rel) {
		foreach(GameObject obj in CellObject) {
			Destroy(obj);
		}
		CellObject.Clear();
	}
}
