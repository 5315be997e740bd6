/// <summary>
/// Tracks one free-spin stage: its number, how many spins it grants and how many have been used,
/// with the used count starting at zero. RemainFreeSpinCount is total minus used, so 10 granted
/// with 3 used leaves 7.
/// </summary>
public class FreeSpinEntity
{
	private int stageNumber;
	private int totalFreeSpinCount;
	private int currentFreeSpinCount;
	
	public FreeSpinEntity (int stageNumber, int totalFreeSpinCount)
	{
		this.stageNumber = stageNumber;
		this.totalFreeSpinCount = totalFreeSpinCount;
		this.currentFreeSpinCount = 0;
	}

	public int StageNumber {
		get {
			return stageNumber;
		}
		set {
			stageNumber = value;
		}
	}

	public int TotalFreeSpinCount {
		get {
			return totalFreeSpinCount;
		}
		set {
			totalFreeSpinCount = value;
		}
	}

	public int CurrentFreeSpinCount {
		get {
			return currentFreeSpinCount;
		}
		set {
			currentFreeSpinCount = value;
		}
	}

	public int RemainFreeSpinCount
	{
		get
		{
			return totalFreeSpinCount - currentFreeSpinCount;
		}
	}
}
