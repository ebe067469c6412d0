namespace PointCommon
{
    /// <summary>
    /// Only the first member is numbered; every later value depends on position, so new pins must
    /// be added at the end.
    /// </summary>
    public enum PinType
    {
        DigitalInput = 0,
        DigitalOutput,
        Ground,
        AnalogueInput,
        ActiveLoop,
        PassiveLoop,
        CounterInput,
        Supply,
        AiSupply1,
        Uart,
        NotUsed,
        AiSupply2,
        Hart,
        UartSupply,
        DigitalOutputNeg,
        UartRx,
        Supply2,
        UartControl
    }
}
