/// <summary>
/// Hint break triggers with explicit values; 3 and 6 are unused.
/// </summary>
public enum HintBreak
{
	AnyKey = 0,
	Swing = 1,
	StartParry = 2,
	CloseInv = 4,
	SackSmack = 5,
	Unsheathe = 7
}
