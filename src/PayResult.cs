/// <summary>
/// Outcome of a payment: it went through, failed or was cancelled.
/// </summary>
public enum PayResult {
	OK,
	FAIL,
	CANCEL
}
