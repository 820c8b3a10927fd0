/// <summary>
/// The result of a slot machine spin (SlotSpinRequest.ExpectedResult, SlotSpinResponse.Result).
/// </summary>
/// <remarks>No caller in src names a value.</remarks>
public enum SlotMachineResultType
{
}
