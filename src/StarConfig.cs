/*
 * Holds a fixed float table of 32 rows and 5 columns in m_starConfig for other code to read
 * directly; nothing here computes or validates it.
 */
using UnityEngine;

public static class StarConfig
{
	/// <summary>
	/// Only the first column differs between rows. Columns 1 to 4 are 1.8, 1.5, 1.2 and 1.0 in
	/// every row, in descending order. The 32 rows equal two blocks of 16, the block size
	/// GameScene.LoadLevel uses per player type. Reading past row 31 or column 4 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static float[,] m_starConfig = {  { 20, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 30, 1.8f, 1.5f, 1.2f, 1.0f },
		                                     { 40, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 40, 1.8f, 1.5f, 1.2f, 1.0f },
		                                     { 80, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 80, 1.8f, 1.5f, 1.2f, 1.0f },
		                                     { 60, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 185, 1.8f, 1.5f, 1.2f, 1.0f },
			                                 { 80, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 255, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 40, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 135, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 240, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 180, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 200, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 30, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 105, 1.8f, 1.5f, 1.2f, 1.0f },
											 { 135, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 150, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 180, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 120, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 250, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 150, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 350, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 330, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 200, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 125, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 360, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 150, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 335, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 150, 1.8f, 1.5f, 1.2f, 1.0f},
											 { 235, 1.8f, 1.5f, 1.2f, 1.0f},
		                                 };
}
