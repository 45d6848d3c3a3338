/// <summary>
/// Holds a goal's data in public fields and is marked serializable; it has no constructor, methods
/// or checks of its own.
/// </summary>
[System.Serializable]
public class Goal {
    public string name;
    public int index;
    public bool soulsGoal;
    public int maxStarsCount;
    public int starsCount;
    public int showingStarsCount;
    public bool show;
    public string description;
    public int indexDescr;
    public float persentAceived;
    public string inGoalsString;
    public int acheievedScores;
}
