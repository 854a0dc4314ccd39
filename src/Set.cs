using UnityEngine;
using System.Collections;

/// <summary>
/// One world's stages: the stars won on each stage (-1 for a stage with no record), the stars it
/// holds and the stars needed to open it.
/// </summary>
public class Set {

	public string SetID;
	public int StagesOnSet;
	public int TotalStarsInStage;
	public int CurrentStarsInStageNEW;
	public int StarRequirement;
	public int[] starsPerStage;

	public Set(int stages){
		starsPerStage = new int[stages];
	}

	public void SetStarOnStage(int stage, int stars){
		starsPerStage[stage] = stars;
	}

	public int GetStarOnStage(int stage){
		return starsPerStage[stage];
	}
}
