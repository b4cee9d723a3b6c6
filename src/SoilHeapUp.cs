using UnityEngine;

/// <summary>
/// A heap of soil (layer "Soil") that the bucket pours onto: Dimension is the soil in it, in litres
/// (thousandths of a cubic metre), and the heap grows with it from the size it was built at
/// (holding startDimension). The soil put on it is reported to the level's put-soil-at-point or
/// dig-and-fill task, if the level has one.
/// </summary>
public class SoilHeapUp : MonoBehaviour
{
	public float startDimension = 500f;

	private float dimension;
	private Vector3 startScale;

	void Awake()
	{
		dimension = startDimension;
		startScale = transform.localScale;
	}

	public float Dimension
	{
		get { return dimension; }
		set
		{
			dimension = value;
			// The volume follows the soil, so each side grows with its cube root.
			transform.localScale = startScale * Mathf.Pow(dimension / startDimension, 1f / 3f);
			foreach (TaskData task in GameManager.Instance().TaskList)
			{
				if (task.m_category == TaskCategory.PutTuToPoint)
					GameManager.Instance().UpdatePutTuToPoint(dimension - startDimension);
				if (task.m_category == TaskCategory.WaTuAndFangTu)
					GameManager.Instance().UpdateWaTuAddFangTu(dimension - startDimension);
			}
		}
	}
}
