/*
 * Scrolls two background layers in parallax with the planet grid. Each frame, the grid's y plus a
 * fixed offset is scaled by each layer's factor and wrapped into that layer's repeat length.
 */
using UnityEngine;

public class UIPlanetBackground : MonoBehaviour {

	public Transform mostBackGroup;
	public float mostBackFactor;
	public int mostBackRepeat;

	public Transform cloudGroup;
	public float cloudFactor;
	public int cloudRepeat;

	private Transform grid;
	private float gridOffset;
	private float referenceY;

	void Start () {
		grid = GameMenuMain.Instance.PlanetIndex.GetComponent<UIPlanetIndexView>().planetGrid;
		referenceY = GameMenuMain.Instance.PlanetIndex.GetComponentInParent<UnityEngine.UI.CanvasScaler>().referenceResolution.y;
		// The offset is one and a half grid cells minus half the reference height; with cells of
		// 400 and a reference height of 1920 it is -360.
		gridOffset = grid.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize.y * 1.5f - referenceY / 2;
	}


	void Update () {
		float y;
		y = (grid.localPosition.y + gridOffset) * mostBackFactor;
		mostBackGroup.localPosition = new Vector3(0, GetCorrectYPosition(y, mostBackRepeat), 0);

		y = (grid.localPosition.y + gridOffset) * cloudFactor;
		cloudGroup.localPosition = new Vector3(0, GetCorrectYPosition(y, cloudRepeat), 0);
	}

	private float GetCorrectYPosition(float originalY, int repeat)
	{
		int times = (int)originalY / repeat;
		if (originalY > 0)
		{
			// Results wrap into [-repeat, 0]: with a repeat of 100, both 250 and -250 give -50, so
			// repeat must be nonzero.
			return originalY - times * repeat - repeat;
		}
		return originalY - times * repeat;
	}
}
