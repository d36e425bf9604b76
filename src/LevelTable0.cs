using UnityEngine;

/// <summary>
/// Boards for the menu backdrop, in MenuAniProc's grammar ('#' a tile, '.' an empty column, '-'
/// ends a row, '+' a layer, 'z' the board). Every row of a board is as wide as the last one.
/// </summary>
public class LevelTable0 {
	public static string[] TabDef0 = {
		"########-########-########-########-+" +
		"z",
		"############-############-############-############-############-############-+" +
		"............-.##########.-.##########.-.##########.-.##########.-............-+" +
		"............-............-...######...-...######...-............-............-+" +
		"z"
	};
}
