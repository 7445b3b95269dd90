using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class ScoreBoard : MonoBehaviour {
	public Text text;

	/// <summary>
	/// One line per player, "name score", best first.
	/// </summary>
	public void PlotScores(List<PlayerScore> scores) {
		text.text = string.Join("\n", scores
			.OrderByDescending(s => s.Score)
			.Select(s => s.Name + " " + s.Score)
			.ToArray());
	}
}
