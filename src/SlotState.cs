/// <summary>
/// The states of SlotController. A slot that is idle waits in READY; NONE names that same state
/// for LoadingController, which tears a stage down only when the slot is idle.
/// </summary>
public enum SlotState
{
	READY = 0,
	NONE = READY,
	SPINNING,
	SPIN_RESULT,
	IDLE
}
