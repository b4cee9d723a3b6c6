/*
 * Tracks soil loaded into a truck, shows one of three soil meshes by fill level, and reports the
 * fill ratio for taskIndex. When the load reaches maxLoadingCapacity it stops accepting soil and
 * sets isBegin on the AICarController of the same object.
 */
using UnityEngine;

public class AITrunkCarriage : MonoBehaviour {

	private AICarController aiCarController;

	private float currentLoadingCapacity = 0f;
	public float maxLoadingCapacity = 1000f;
	public int taskIndex;

	public Transform soil_1;
	public Transform soil_2;
	public Transform soil_3;
	bool isOver = false;

	void Start () {
		aiCarController = GetComponent<AICarController> ();
		ShowSoil (currentLoadingCapacity);
	}

	public void AddSoil (float soil)
	{
		// Once full, every further add is ignored.
		if (isOver)
			return;
		
		currentLoadingCapacity += soil;
		ShowSoil (currentLoadingCapacity);

		// The last addition is still applied and reported, so with capacity 1000, adding 200 to
		// 900 reports 1.1.
		if (currentLoadingCapacity / maxLoadingCapacity >= 1f) {
			isOver = true;
		}


		GameManager.Instance ().updateFillCar (taskIndex, (currentLoadingCapacity / maxLoadingCapacity));


		if (currentLoadingCapacity / maxLoadingCapacity >= 1f) {
			aiCarController.isBegin = true;
		}
	}

	void ShowSoil(float soil)
	{
		// Stages by fill: under 20%, 20 to 70%, 70% and over; an empty truck shows none.
		if (soil > 0 && soil < maxLoadingCapacity*0.2f) {
			soil_1.gameObject.SetActive (true);
			soil_2.gameObject.SetActive (false);
			soil_3.gameObject.SetActive (false);
		} else if (soil >= maxLoadingCapacity*0.2f && soil < maxLoadingCapacity*0.7f) {
			soil_1.gameObject.SetActive (false);
			soil_2.gameObject.SetActive (true);
			soil_3.gameObject.SetActive (false);
		} else if (soil >= maxLoadingCapacity*0.7f) {
			soil_1.gameObject.SetActive (false);
			soil_2.gameObject.SetActive (false);
			soil_3.gameObject.SetActive (true);
		} else {
			soil_1.gameObject.SetActive (false);
			soil_2.gameObject.SetActive (false);
			soil_3.gameObject.SetActive (false);
		}

	}
}
