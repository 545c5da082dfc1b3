/*
 * Fills a summary panel with a town name and an objective formatted as money by DataHelper.
 */
using UnityEngine;
using TMPro;

public class SummaryUIController : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI _townName;
    [SerializeField] TextMeshProUGUI _objective;

	public void Setup(string townName, long objective)
    {
		_townName.text = townName;
		_objective.text = DataHelper.FormatMoney(objective);
	}
}
